/*
 * Steps scene objects through ordered construction stages, each switching some objects on and
 * others off. Moving forward applies every stage from the current one up to the target in order.
 * Moving back undoes stages from the current one down to just above the target by inverting their
 * toggles, and -1 undoes every stage and then reapplies stage 0. NextStage, PreviousStage,
 * ResetStage, FullStage and the parameterless SetStage all pass through SetStage(int), the only
 * method here that writes currentStage.
 */
using UnityEngine;

[System.Serializable]
public class BuildingScript : MonoBehaviour
{
    [System.Serializable]
    public struct Stage
    {
        public string description;
        [Header("Объекты ВКЛЮЧАЮТСЯ")]
        public GameObject[] objectsToActivate;
        [Header("Объекты ВЫКЛЮЧАЮТСЯ")]
        public GameObject[] objectsToDeactivate;
    }

    public bool useDebug = false;
    [HideInInspector]
    public int currentStage;
    [Header("Стадии строительства")]
    public Stage[] stages;

    public void NextStage()
    {
        // With 4 stages and currentStage 3, the target clamps to 3, and SetStage then changes
        // nothing.
        int _currentStage = Mathf.Clamp(currentStage + 1, 0, stages.Length - 1);

        SetStage(_currentStage);
    }

    public void PreviousStage()
    {
        // At stage 0 the target clamps to 0, which makes SetStage reapply stage 0's toggles
        // instead of moving.
        int _currentStage = Mathf.Clamp(currentStage - 1, 0, stages.Length - 1);

        SetStage(_currentStage);
    }

    public void ResetStage()
    {
        // -1 is the reset value that SetStage(int) treats specially.
        SetStage(-1);
    }

    public void FullStage()
    {
        SetStage(stages.Length - 1);
    }

    public void SetStage()
    {
        // With currentStage in range this changes nothing, except at stage 0, where stage 0's
        // toggles are applied again.
        SetStage(currentStage);
    }

    /// <summary>
    /// _stage must be -1 or an index into stages; values above stages.Length-1 are not clamped
    /// here.
    /// </summary>
    public void SetStage(int _stage)
    {
        int oldCurrentStage;
        // oldCurrentStage keeps the clamped starting index only for the debug messages.
        oldCurrentStage = currentStage = Mathf.Clamp(currentStage, 0, stages.Length - 1);
        if (useDebug)
            Debug.Log(string.Format("Попытка текущей стадии {0} замененить на {1}!", oldCurrentStage, _stage));

        //Если меньше 0, то сброс
        if (_stage == -1)
        {
            // Stages are undone from last to first, so an object activated by stage 0 and
            // deactivated by stage 2 is first activated by undoing stage 2 and then deactivated by
            // undoing stage 0. It ends inactive.
            for (int i = stages.Length - 1; i >= 0; i--)
            {
                if (stages[i].objectsToActivate.Length > 0)
                {
                    for (int j = 0; j < stages[i].objectsToActivate.Length; j++)
                    {
                        if (stages[i].objectsToActivate[j])
                        {
                            stages[i].objectsToActivate[j].SetActive(false);
                        }
                    }
                }
                if (stages[i].objectsToDeactivate.Length > 0)
                {
                    for (int j = 0; j < stages[i].objectsToDeactivate.Length; j++)
                    {
                        if (stages[i].objectsToDeactivate[j])
                        {
                            stages[i].objectsToDeactivate[j].SetActive(true);
                        }
                    }
                }
            }
            // The recursive call starts from the clamped currentStage, so it undoes stages above 0
            // a second time, applies stage 0 and stores 0.
            SetStage(0);
            return;
        }
        if (currentStage < _stage)
        {
            // The loop starts at currentStage itself, so the current stage is reapplied first.
            // From 1 to 3 it applies stages 1, 2 and 3 in that order, so a later stage wins on an
            // object both stages list.
            for (int i = currentStage; i <= _stage; i++)
            {
                if (stages[i].objectsToActivate.Length > 0)
                {
                    for (int j = 0; j < stages[i].objectsToActivate.Length; j++)
                    {

                        if (stages[i].objectsToActivate[j])
                        {
                            stages[i].objectsToActivate[j].SetActive(true);
                        }
                    }
                }
                if (stages[i].objectsToDeactivate.Length > 0)
                {
                    for (int j = 0; j < stages[i].objectsToDeactivate.Length; j++)
                    {
                        if (stages[i].objectsToDeactivate[j])
                        {
                            stages[i].objectsToDeactivate[j].SetActive(false);
                        }
                    }
                }
            }
        }
        else if (currentStage > _stage)
        {
            // The loop stops above _stage, so the target stays applied: from 3 to 1 it undoes
            // stage 3, then stage 2.
            for (int i = currentStage; i > _stage; i--)
            {
                if (stages[i].objectsToActivate.Length > 0)
                {
                    for (int j = 0; j < stages[i].objectsToActivate.Length; j++)
                    {

                        if (stages[i].objectsToActivate[j])
                        {
                            stages[i].objectsToActivate[j].SetActive(false);
                        }
                    }
                }
                if (stages[i].objectsToDeactivate.Length > 0)
                {
                    for (int j = 0; j < stages[i].objectsToDeactivate.Length; j++)
                    {
                        if (stages[i].objectsToDeactivate[j])
                        {
                            stages[i].objectsToDeactivate[j].SetActive(true);
                        }
                    }
                }
            }
        }
        //если равно 0, то выводит первый элемент
        // Stage 0 is applied after the stages above it are undone, with both of its lists.
        if (_stage == 0)
        {
            // Reapplying stage 0 restores any of its objects that the undone higher stages had
            // also switched.
            if (stages[0].objectsToActivate.Length > 0)
            {
                for (int j = 0; j < stages[0].objectsToActivate.Length; j++)
                {
                    if (stages[0].objectsToActivate[j])
                    {
                        stages[0].objectsToActivate[j].SetActive(true);
                    }
                }
            }
            if (stages[0].objectsToDeactivate.Length > 0)
            {
                for (int j = 0; j < stages[0].objectsToDeactivate.Length; j++)
                {
                    if (stages[0].objectsToDeactivate[j])
                    {
                        stages[0].objectsToDeactivate[j].SetActive(false);
                    }
                }
            }
        }
        //присваевает только в случае изменения индекса
        if (currentStage < _stage || currentStage > _stage || currentStage == -1)
        {
            // Reached only when the target differs from the clamped starting stage; the -1 path
            // has already returned by this point.
            currentStage = _stage;
            if (useDebug)
                Debug.Log(string.Format("Текущая стадия {0} заменена {1}!", oldCurrentStage, _stage));
        }
    }
}
