/*
 * On Start, logs which of the tested AnimalType flags are set in the inspector-chosen Animal
 * value.
 */
using UnityEngine;

namespace EnumFlagsTest
{
    public class EnumFlagsExample : MonoBehaviour
    {
        [EnumFlags]
        public AnimalType Animal;

        void Start()
        {
            if (Animal.HasFlag(AnimalType.Cat))
            {
                Debug.Log("Cat flag is set");
            }

            // True only when both the Cat and Fish bits are set, not when just one is.
            if (Animal.HasFlag(AnimalType.Cat | AnimalType.Fish))
            {
                Debug.Log("Cat & Fish flags are set");
            }
        }
    }
}
