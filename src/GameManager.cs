using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Инициализирует игровые данные, присваивает переменные transport-средств, присваивает камеры в соответсвующие слоты,
/// отвечает за переход на следующий уровень
/// </summary>

public class GameManager : MonoBehaviour, IManager
{
    [Header("VEHICLES")]
    public Vehicle[] vehicles;

    [Header("CAMERAS")]
    public Camera mainCamera;

    [Header("CONTROLLERS")]
    public GUIController guiController;
    public GameObject WayPoint;
    public GameObject FPSCounter;

    void Start()
    {
        // The FPS counter is shown only in development builds.
        FPSCounter.SetActive(Debug.isDebugBuild);
    }

    /// <summary>
    /// This reads Managers.Data, so DataManager must already be initialized. Managers lists Data
    /// before Game in its startup order.
    /// </summary>
    public void Initialize()
    {
        SetSteeringType(Managers.Data.steeringType);
    }

    /// <summary>
    /// Returns the first vehicle of the given type, or null when none matches.
    /// </summary>
    public GameObject FindVehicle(VehicleType vehicleType)
    {
        for (int i = 0; i < vehicles.Length; i++)
        {
            if (vehicles[i].GetVehicleType == vehicleType)
            {
                return vehicles[i].gameObject;
            }
        }
        return null;
    }

    #region Ajustements

    // Accelerometer
    private void UseAccelerometer(bool enable)
    {
        // Vehicles without an RCCCarControllerV2 are skipped.
        foreach (Vehicle vehicle in vehicles)
        {
            RCCCarControllerV2 rcc = vehicle.gameObject.GetComponent<RCCCarControllerV2>();
            if (rcc != null)
            {
                rcc.useAccelerometerForSteer = enable;
            }
        }
    }

    //Steering wheel
    private void UseSteeringWheel(bool enable)
    {
        foreach (Vehicle vehicle in vehicles)
        {
            RCCCarControllerV2 rcc = vehicle.gameObject.GetComponent<RCCCarControllerV2>();
            if (rcc != null)
            {
                rcc.steeringWheelControl = enable;
            }
        }
    }

    /// <summary>
    /// Устанавливает управление текущим транспортным средством, в соответствии с строковым аргументом
    /// ["Accelerometer", "Arrows", "Wheel"]
    /// </summary>
    /// <param name="param">Steering type.</param>
    public void SetSteeringType(string param)
    {
        // Any string other than the three listed changes nothing. "Accelerometer" touches only the
        // accelerometer flag.
        if (param == "Accelerometer")
        {
            UseAccelerometer(true);
        }

        if (param == "Arrows")
        {
            UseAccelerometer(false);
            UseSteeringWheel(false);
        }

        if (param == "Wheel")
        {
            UseAccelerometer(false);
            UseSteeringWheel(true);
        }
    }

    #endregion

    #region GameProcess

    /// <summary>
    ///  Переход на следующий уровень, учитывает последний (выигрышный) уровень, перезагружает сцену
    /// </summary>
    public void MoveNextLevel()
    {
        // The mission level must advance before the reload, because the reloaded scene starts from
        // that state.
        Managers.Missions.MoveNextLevel();
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Перезагружает игровую сцену
    /// </summary>
    public void Restart()
    {
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// Переход в меню
    /// </summary>
    public void Menu()
    {
        SceneManager.LoadScene("Menu");
    }

    #endregion

    #region Advertisement

    public void ShowAdvertisement()
    {
        StartCoroutine(ShowAd());
    }

    IEnumerator ShowAd()
    {
        float waitingTime = 0;
        // unscaledDeltaTime lets the 2-second wait elapse even when Time.timeScale is zero.
        while (waitingTime < 2)
        {
            waitingTime += Time.unscaledDeltaTime;
            yield return null;
        }

        // Show Interstitial
        GMHZ_Show.Instance.ShowNow();
    }

    #endregion
}
