/*
 * Runs one level of the driving game, where the player carries passengers between parking spots.
 * Start spawns the customized car and driver and clones the current level. It places the car on
 * the first part's parking spot and counts that as the first parking, which loads the next part.
 * Each later stop goes through OnPanelSwitch: opening the passengers panel loads passengers, and
 * leaving it closes the doors and advances timesParked until the last part ends the level. Traffic
 * and braking events, timeouts and arrivals all pass through RewardPlayer, which updates the
 * shared gold, mistake and happiness totals that EndLevel turns into the final score.
 */
using UnityEngine;
using System.Collections.Generic;
using WelbeVel.Events;
using Traffic;

/// <summary>
/// Handler that handles a level.
/// </summary>
public class LevelHandler : MonoBehaviour
{
    /// <summary>
    /// Amount of gold earned per passenger.
    /// </summary>
    private int feePerPassenger = 100;

    /// <summary>
    /// Number of parkings so far, including the automatic one at the start position. It is also the
    /// index of the active level part, so after the start it is 1 and part 1 is the first real
    /// destination.
    /// </summary>
    private int timesParked = 0;
    [SerializeField]
    private Passenger[] allPossiblePassengers;

    /// <summary>
    /// List that contains all the passengers in the current scene("world").
    /// </summary>
    private List<Passenger> passengersInWorld = new List<Passenger>();
    /// <summary>
    /// Passengers spawned for the current stop who wait at its parking spot until the bus doors
    /// open. The list is cleared each time a new part loads, but its members stay in
    /// passengersInWorld.
    /// </summary>
    private List<Passenger> passengersOfThisLevelPart = new List<Passenger>();
    /// <summary>
    /// Passengers spawned directly into seats for each part. They are not added to
    /// passengersInWorld, so Update animates only those that are also in passengersWalkOutBus.
    /// </summary>
    private List<Passenger> passengersInBus = new List<Passenger>();
    /// <summary>
    /// Passengers from passengersInBus who leave the bus at a stop. OnPanelSwitch teleports each of
    /// them to the first exit path point and walks them out whenever the doors open.
    /// </summary>
    private List<Passenger> passengersWalkOutBus = new List<Passenger>();

    /// <summary>
    /// The level that is currently being played.
    /// </summary>
    private Level currentLevel;

    /// <summary>
    /// At the end of the level switch screen instead of need to stop at parking spot screen.
    /// </summary>
    private bool currentLevelIsLastLevel;
    /// <summary>
    /// Active part of the cloned level, chosen by GetAndSetLevelParts from timesParked. It stays
    /// null when no level is loaded, and the reward handlers check that to ignore events in that
    /// case.
    /// </summary>
    private Level.LevelPart currentLevelPart;
    /// <summary>
    /// Sum of every part's TimeForThisLevelPart at Start. It is then counted down together with the
    /// part timer while the state is InGame.
    /// </summary>
    private float totalTimeForLevel;
    private Difficulty currentDifficulty;
    /// <summary>
    /// Running happiness, starting from the difficulty's StartingHappiness and changed only through
    /// RewardPlayer. No clamp is applied, so it can go below zero or above any border.
    /// </summary>
    private float currentHappiness;
    private Difficulty.HappinessLevel currentHappinessLevel;
    private int currentAmountOfPassengers;
    private int totalAmountOfPassengersTransported;
    /// <summary>
    /// Sum of the magnitudes of all negative gold rewards, subtracted from the displayed gold and
    /// from the end score.
    /// </summary>
    private float totalPenaltyAmount;
    private int totalAmountOfMistakes;
    /// <summary>
    /// Sum of all zero or positive gold rewards, added to the displayed gold and to the end score.
    /// </summary>
    private float totalGoldBonusAmount;

    [SerializeField]
    private Bus_UI.DashboardUIHandler theDashboardHandler;

    [SerializeField]
    private ControllsUIHandler theControllsHandler;

    [SerializeField]
    private PenaltyRewardHandler thePenaltyRewardHandler;

    [SerializeField]
    private Bus_UI.LevelCompletePanel theLevelCompletePanel;

    [SerializeField]
    private RCCCarControllerV2 theCarController;

    [SerializeField]
    private TrafficManager theTrafficManager;

    private PlayerVariables thePlayerVariables;

    [SerializeField]
    private PlayerCamera theCamera;

    private AnimatedPerson theDriver;

    /// <summary>
    /// Drives Update and OnPanelSwitch. InGame runs the timers and the brake check, and
    /// LoadPassengers keeps the rigidbody disabled while the doors are open.
    /// </summary>
    private LevelState currentLevelState;
    private bool pause;

    /// <summary>
    /// Brake accumulator: it grows with sustained braking force and drains at one unit per second.
    /// UpdateBrake compares it with maxBrakeLevel and also shows it on the dashboard brake pointer.
    /// </summary>
    private float brakeLevel;
    private float maxBrakeLevel = 0.7f;
    /// <summary>
    /// Latch so that one episode of hard braking costs only one penalty. It clears only when
    /// brakeLevel has drained fully back to zero.
    /// </summary>
    private bool brakePenaltyReceived;

    /// <summary>
    /// Index into the car's TheCameraViewPoints for the view the player selected. OnPanelSwitch
    /// restores it after the temporary door view.
    /// </summary>
    private int cameraPosition;
    /// <summary>
    /// State of the current level.
    /// </summary>
    private enum LevelState
    {
        None,
        InGame,
        LoadPassengers,
        FinishedLevelPhase,
        FinishedLevel
    }

    /// <summary>
    /// Subscribes every handler to the global EventSystem. OnDisable removes the same seven, so a
    /// disabled handler no longer reacts to camera, panel, traffic, restart or pause events.
    /// </summary>
    private void OnEnable()
    {
        EventSystem.Instance.AddListener<Bus_UI.SelectCameraEvent>(setCameraPositionEvent);
        EventSystem.Instance.AddListener<Bus_UI.SucceededSwitchPanelEvent>(OnPanelSwitch);
        EventSystem.Instance.AddListener<ThroughRedLightEvent>(HandleThroughRedLight);
        EventSystem.Instance.AddListener<ThroughGreenLightEvent>(HandleThroughGreenLight);
        EventSystem.Instance.AddListener<RestartEvent>(HandleRestartEvent);
        EventSystem.Instance.AddListener<Bus_UI.PauseEvent>(HandlePauseEvent);
        EventSystem.Instance.AddListener<CausedTrafficAccident>(HandleTrafficAccident);
    }

    private void OnDisable()
    {
        EventSystem.Instance.RemoveListener<Bus_UI.SelectCameraEvent>(setCameraPositionEvent);
        EventSystem.Instance.RemoveListener<Bus_UI.SucceededSwitchPanelEvent>(OnPanelSwitch);
        EventSystem.Instance.RemoveListener<ThroughRedLightEvent>(HandleThroughRedLight);
        EventSystem.Instance.RemoveListener<ThroughGreenLightEvent>(HandleThroughGreenLight);
        EventSystem.Instance.RemoveListener<RestartEvent>(HandleRestartEvent);
        EventSystem.Instance.RemoveListener<Bus_UI.PauseEvent>(HandlePauseEvent);
        EventSystem.Instance.RemoveListener<CausedTrafficAccident>(HandleTrafficAccident);
    }

    /// <summary>
    /// Sets the pause flag from the event: Active pauses, Inactive resumes and Toggle flips it. It
    /// then pushes the flag to the car and the camera. Either may be missing, for example during a
    /// restart, hence the null checks.
    /// </summary>
    private void HandlePauseEvent(Bus_UI.PauseEvent e)
    {
        switch (e.SetPauseToActivity)
        {
            case Bus_UI.SetToActivity.Active:
                pause = true;
                break;
            case Bus_UI.SetToActivity.Inactive:
                pause = false;
                break;
            case Bus_UI.SetToActivity.Toggle:
                pause = !pause;
                break;
        }

        if (theCarController != null)
        {
            if (pause)
            {
                this.theCarController.Pause();
            }
            else
            {
                this.theCarController.ContinueFromPause();
            }
        }
        if (theCamera != null)
        {
            theCamera.Pause = pause;
        }
    }

    /// <summary>
    /// Restarts by returning to the controls panel, tearing down the level, bus, passengers and
    /// driver, and then running Start again from scratch. DestroyCurrentLevel uses
    /// DestroyImmediate, so the old objects are gone before Start creates new ones in the same
    /// call.
    /// </summary>
    private void HandleRestartEvent(RestartEvent e)
    {
        EventSystem.Instance.Raise(new Bus_UI.RequestSwitchPanelEvent(Bus_UI.TypeOfPanel.GAME_SCREEN_CONTROLS, false));
        DestroyCurrentLevel();
        Start();
    }

    /// <summary>
    /// Make sure all the critical variables are initialised,
    /// such as the reference to the car, set the bus at
    /// the starting position of the first level.
    /// </summary>
    private void Start()
    {        
        // Everything in this method needs a selected car. Without one it logs an error and returns
        // before the level loads, and currentLevelState is not set to InGame.
        if (Singleton<CustomizationManager>.Instance.CurrentCar != null)
        {
            GameObject carGo = Singleton<CustomizationManager>.Instance.CurrentCar.QuickInstantiateCar();

            // The traffic manager and the GUI controls are pointed at the newly spawned car.
            // Initialize runs after the controls are bound, and PlayerVariables is then read from
            // the same object.
            theCarController = carGo.GetComponent<RCCCarControllerV2>();
            if (theTrafficManager != null)
            {
                theTrafficManager.PlayerCar = carGo.transform; 
            }

            theControllsHandler.SetGuiControllsForCar(theCarController);
            theCarController.Initialize();

            thePlayerVariables = theCarController.GetComponent<PlayerVariables>();

            cameraPosition = 0;
            // When no camera is assigned in the inspector, it falls back to the object named
            // "Camera" in the scene.
            if (this.theCamera == null)
            {
                Debug.Log("No Camera Assigned, trying to find one.");
                this.theCamera = GameObject.Find("Camera").GetComponent<PlayerCamera>();
            }
            this.theCamera.playerRigid = this.theCarController.playerRigid;
            //View distance depends on the quality setting
            if (Singleton<SaveScore>.Instance.QualityHigh)
            {
                this.theCamera.GetComponent<Camera>().farClipPlane = 500f;
            }
            else
            {
                this.theCamera.GetComponent<Camera>().farClipPlane = 125f;
            }

            // Applies the first view point (index 0) and hides the park button until the bus
            // reaches a parking spot in the right direction.
            setCameraPosition(cameraPosition);

            theControllsHandler.SwitchEnabledStateButton(false);

            // The driver is optional. When present, it is seated at the car's driver place without
            // going through a walking path.
            if (Singleton<CustomizationManager>.Instance.CurrentDriver != null)
            {
                GameObject driverGo = Singleton<CustomizationManager>.Instance.CurrentDriver.InstantiateDriver();
                theDriver = driverGo.GetComponent<AnimatedPerson>();
                theDriver.MySeat = thePlayerVariables.PlaceForDriverToSit;
                theDriver.SitDown(false);
            }
        }
        else
        {
            Debug.LogError("No Car Controller is selected");
            return;
        }


        // GameManager's CurrentLevel is cloned below, and currentLevel is then switched to the
        // clone. The timers are counted down on the clone, while EndLevel still records Score,
        // Unlocked and Completed on GameManager's own level.
        currentLevel = Singleton<GameManager>.Instance.CurrentLevel;

        if (currentLevel != null)
        {
            totalTimeForLevel = 0f;
            currentLevelIsLastLevel = Singleton<GameManager>.Instance.LevelIsLastLevel(currentLevel);
            GameObject levelGO = Instantiate(currentLevel.gameObject);
            currentLevel = levelGO.GetComponent<Level>();
            
            currentDifficulty = currentLevel.MyDifficulty;
            currentHappiness = currentLevel.MyDifficulty.StartingHappiness;
            // Picks the starting happiness tier. After ResetVariables the current tier is null, so
            // a matching tier counts as a change and refreshes the dashboard icon.
            RecalculateHappinessLevel();

            //Some first loading of variables
            foreach (Level.LevelPart part in currentLevel.TheLevelParts)
            {
                // Each parking spot gets a back reference to this handler and the car's transform
                // so it can report entries and exits. The loop also adds up the level's total
                // time, for example parts of 60, 45 and 30 seconds give 135.
                part.TheParkingSpot.theLevelManager = this;
                part.TheParkingSpot.theCar = theCarController.transform;
                totalTimeForLevel += part.TimeForThisLevelPart;
            }

            // Loads part 0 with timesParked still at 0. SetCarStartPosition below then counts the
            // start as a parking and moves on to part 1.
            LoadNextLevelPhase();
        }
        else
        {
            // Free-drive case with no level: the dashboard shows zero passengers, zero time and
            // zero stops, and the arrow has no target.
            ChangePassengerAmount(0);
            UpdateLevelTimeText(0);
            UpdateBusStopText(0);
            thePlayerVariables.TheDirectionalArrow.Target = null;
        }

        SetCarStartPosition();
        currentLevelState = LevelState.InGame;
    }

    /// <summary>
    /// Converts a camera selection event into an index using UtilityFunctions, with the current
    /// position as the base for relative steps. The result is applied only when it lies within 0
    /// and the number of view points minus one.
    /// </summary>
    private void setCameraPositionEvent(Bus_UI.SelectCameraEvent e)
    {
        int lowestIndex = 0;
        int highestIndex = this.thePlayerVariables.TheCameraViewPoints.Length;
        int selectionIndex = UtilityFunctions.CalculateSelectedId(e.index, e.stopAtEnd, lowestIndex, highestIndex, e.addToCurrentSelectedId, this.cameraPosition);
        if (selectionIndex >= lowestIndex && selectionIndex < highestIndex)
        {
            setCameraPosition(selectionIndex);
        }
    }

    /// <summary>
    /// Switches the camera to the view point, shows or hides the directional arrow as that view
    /// point requires, and re-parents the arrow to the view's look-at point with its offset. The
    /// index is stored last so it can be restored after the door view.
    /// </summary>
    private void setCameraPosition(int _cameraPosition)
    {
        PlayerVariables.CameraViewPoint newCameraViewPoint = this.thePlayerVariables.TheCameraViewPoints[_cameraPosition];
        this.theCamera.ChangeCameraViewPoint(newCameraViewPoint);
        if (newCameraViewPoint.ShowArrow)
        {
            this.thePlayerVariables.TheDirectionalArrow.TurnOn();
        }
        else
        {
            this.thePlayerVariables.TheDirectionalArrow.TurnOff();
        }
        this.thePlayerVariables.TheDirectionalArrow.transform.parent = newCameraViewPoint.ToLookAtPoint;
        this.thePlayerVariables.TheDirectionalArrow.transform.localPosition = newCameraViewPoint.ArrowOffset;
        this.cameraPosition = _cameraPosition;
    }

    /// <summary>
    /// Update the level state and update all the passengers in the world.
    /// </summary>
    private void Update()
    {
        // While paused nothing updates, not even the speed display.
        if (pause)
        {
            return;
        }

        if (currentLevel != null)
        {
            // Reports the running counters to the missions every frame. Speed and times are
            // truncated to ints, for example 37.8 km/h becomes 37.
            Singleton<MissionManager>.Instance.CheckMissionsDuringGameTime(false, false, totalAmountOfMistakes, totalAmountOfPassengersTransported, (int)theCarController.speed, (int)totalTimeForLevel, (int)currentLevelPart.TimeForThisLevelPart, (int)currentHappiness, Mission.CheckTime.CheckDuringGameUpdate);

            foreach (Passenger p in passengersInWorld)
            {
                p.AnimatedPersonUpdate();
            }

            foreach (Passenger p in passengersWalkOutBus)
            {
                p.AnimatedPersonUpdate();
            }

            switch (currentLevelState)
            {
                // Timer and brake checks run only while driving. During LoadPassengers the
                // rigidbody is disabled again every frame to keep the bus still while the doors
                // are open.
                case LevelState.InGame:
                    UpdateLevelTime();
                    UpdateBrake();
                    break;
                case LevelState.LoadPassengers:
                    theCarController.DisableRigidBody();
                    break;
                default:
                    break;
            }
        }
        UpdateKM();
    }

    private void OnPanelSwitch(Bus_UI.SucceededSwitchPanelEvent e)
    {
        Bus_UI.TypeOfPanel typeOfPanelSwitchedTo = e.theTypeOfPanelItWasChangedTo;

        switch (typeOfPanelSwitchedTo)
        {
            // Opening the passengers panel starts loading. The state guard stops a repeated switch
            // event from replaying the door animation and the walking paths.
            case Bus_UI.TypeOfPanel.GAME_SCREEN_PASSENGERS:
                if (currentLevelState != LevelState.LoadPassengers)
                {
                    currentLevelState = LevelState.LoadPassengers;
                    thePlayerVariables.DoorAnimation.clip = thePlayerVariables.OpenAnimation;
                    thePlayerVariables.DoorAnimation.Play();
                    theCarController.DisableRigidBody();
                    theCamera.ChangeCameraViewPoint(thePlayerVariables.LookAtDoorViewPoint);
                    // Both turn signals are switched off when the bus stops.
                    EventSystem.Instance.Raise(new Bus.Controls.SignalLightsEvent(false, Bus.Controls.SignalLight.Right));
                    EventSystem.Instance.Raise(new Bus.Controls.SignalLightsEvent(false, Bus.Controls.SignalLight.Left));

                    // Waiting passengers are given seats before they walk, and the stop's parking
                    // spot is hidden so it can't be triggered again.
                    AddSeatsToPlayersWithoutSeat(passengersOfThisLevelPart);
                    UtilityFunctions.ChangeActiveState(currentLevelPart.TheParkingSpot.gameObject, false);

                    foreach (Passenger p in passengersOfThisLevelPart)
                    {
                        p.WalkToBus(thePlayerVariables.PathToBus);
                    }

                    foreach (Passenger p in passengersWalkOutBus)
                    {
                        // In Taxi mode, exiting passengers were hidden when spawned into the bus,
                        // so they are made visible before they walk out.
                        if (Constants.CURRENT_CAR_TYPE == CarType.Taxi)
                        {
                            p.gameObject.SetActive(true);
                        }
                        p.transform.position = thePlayerVariables.PathFromBus[0].position;
                        p.WalkOutBus(thePlayerVariables.PathFromBus);
                    }
                }
                break;
            default:
                // Any other panel while loading closes the doors, restores the chosen view and
                // disables the park button. It then counts the stop as a parking.
                if (currentLevelState == LevelState.LoadPassengers)
                {
                    currentLevelState = LevelState.InGame;
                    thePlayerVariables.DoorAnimation.clip = thePlayerVariables.CloseAnimation;
                    thePlayerVariables.DoorAnimation.Play();
                    theCamera.ChangeCameraViewPoint(thePlayerVariables.TheCameraViewPoints[cameraPosition]);
                    theControllsHandler.SwitchEnabledStateButton(false);

                    // The bus is unfrozen only when another part follows. When this was the last
                    // stop, EndLevel has made the rigidbody kinematic and it stays disabled.
                    if (SetTimesParked(timesParked + 1))
                    {
                        theCarController.EnableRigidBody();
                    }
                }
                break;
        }
    }

    //Events
    private void HandleThroughGreenLight(ThroughGreenLightEvent e)
    {
        // Rewards happen only while a level part is loaded, so traffic lights do nothing in free
        // drive.
        if (currentLevelPart != null)
        {
            RewardPlayer(currentLevel.MyDifficulty.HappinessRewardForRidingThroughGreenLight, currentLevel.MyDifficulty.GoldRewardForRidingThroughGreenLight, "Green Light!");
        }
    }

    private void HandleThroughRedLight(ThroughRedLightEvent e)
    {
        Debug.Log("Green Light!");

        if (currentLevelPart != null)
        {
            // Both values are negated, so RewardPlayer records the light as a mistake and adds the
            // gold amount to the penalty total.
            RewardPlayer(-currentLevel.MyDifficulty.HappinessPenaltyForRidingThroughRedLight, -currentLevel.MyDifficulty.GoldPenaltyForRidingThroughRedLight, "Red Light!");
        }
    }

    private void HandleTrafficAccident(CausedTrafficAccident e)
    {
        Debug.Log("Traffic Accident!");

        if (currentLevelPart != null)
        {
            RewardPlayer(-currentLevel.MyDifficulty.HappinessPenalyForCausingAccident, -currentLevel.MyDifficulty.GoldPenaltyForCausingAccident, "Caused a Traffic Accident!");
        }        
    }

    /// <summary>
    /// Only positive changes add to the lifetime transported total. Any change moves the current
    /// passenger count, and the gold display is refreshed in both cases.
    /// </summary>
    private void ChangePassengerAmount(int increase)
    {
        if (increase > 0)
        {
            totalAmountOfPassengersTransported += increase;
        }
        currentAmountOfPassengers += increase;
        UpdateGoldEarned();

        if(theDashboardHandler != null)
        {
            theDashboardHandler.UpdatePassengerCounter(currentAmountOfPassengers);
        }
    }

    /// <summary>
    /// Braking with a force strictly between 0.3 and 2 adds force times deltaTime. Any other value
    /// drains the level by deltaTime. For example, a steady force of 0.5 reaches the 0.7 threshold
    /// after 1.4 seconds and costs one penalty. The level has no upper cap, so three seconds at
    /// force 1 builds up 3.0 and takes three seconds to drain before another penalty is possible.
    /// </summary>
    private void UpdateBrake()
    {
        float brakePower = this.theCarController.brakeLevel();
        if (brakePower > 0.3f && brakePower < 2)
        {
            brakeLevel += theCarController.brakeLevel() * Time.deltaTime;
        }
        else
        {
            brakeLevel = brakeLevel - Time.deltaTime;
            if (brakeLevel <= 0f)
            {
                brakeLevel = 0f;
                brakePenaltyReceived = false;
            }
        }
        
        if (brakeLevel >= maxBrakeLevel && !brakePenaltyReceived)
        {
            brakePenaltyReceived = true;
            RewardPlayer(-currentLevel.MyDifficulty.HappinessPenaltyForHardBreak, -currentLevel.MyDifficulty.GoldPenaltyForHardBreak, "Hard Brake!");
        }

        if (theDashboardHandler != null)
        {
            theDashboardHandler.UpdateBrakePointer(0, maxBrakeLevel, brakeLevel);
        }
    }

    private void UpdateKM()
    {
        if (theDashboardHandler != null)
        {
            theDashboardHandler.UpdateDashBoardKMPerHour(theCarController.speed);
        }
    }

    /// <summary>
    /// The live gold shown is transported passengers times the fee, minus penalties, plus bonuses.
    /// For example, 5 passengers with a 150 penalty and a 50 bonus give 500 - 150 + 50 = 400. The
    /// happiness multiplier is applied only in EndLevel.
    /// </summary>
    private void UpdateGoldEarned()
    {
        if(theDashboardHandler != null)
        {
            theDashboardHandler.UpdateGold((int)(totalAmountOfPassengersTransported * feePerPassenger - totalPenaltyAmount + totalGoldBonusAmount));
        }        
    }

    private void UpdateLevelTime()
    {
        // The timers pause while any SaveScore popup is open.
        if (Singleton<SaveScore>.Instance.ThePopUpState == SaveScore.PopUpState.NoPopUp)
        {
            float oldLevelPartTime = currentLevelPart.TimeForThisLevelPart;

            currentLevelPart.TimeForThisLevelPart -= Time.deltaTime;
            totalTimeForLevel -= Time.deltaTime;

            // The displayed part time keeps counting below zero after the deadline.
            UpdateLevelTimeText(currentLevelPart.TimeForThisLevelPart);

            //If Time over
            if (oldLevelPartTime >= 0f && currentLevelPart.TimeForThisLevelPart < 0)
            {
                // The late penalty fires only on the frame where the part timer crosses from zero
                // or above to below zero, so it applies once per part.
                RewardPlayer(-currentLevel.MyDifficulty.HappinessPenaltyForArrivingTooLate, -currentLevel.MyDifficulty.GoldPenaltyForArrivingTooLate, "Out of time!");
            }
        } 
    }

    private void UpdateLevelTimeText(float time)
    {
        if (theDashboardHandler != null)
        {
            theDashboardHandler.UpdateTimeRemainingCounter(time);
        }
    }

    /// <summary>
    /// Chooses the first tier in HappinessLevels whose border the current happiness reaches, so the
    /// array order decides the result. For example, borders ordered 80, 50, 0 with happiness 65
    /// give the tier with border 50. If no tier matches, the current one is kept. The dashboard
    /// icon is updated only when the tier changes.
    /// </summary>
    private void RecalculateHappinessLevel()
    {
        Difficulty.HappinessLevel newHappinessLevel = currentHappinessLevel;

        for (int i = 0; i < currentDifficulty.HappinessLevels.Length; i++)
        {
            if (currentHappiness >= currentDifficulty.HappinessLevels[i].HappinessBorder)
            {
                newHappinessLevel = currentDifficulty.HappinessLevels[i];
                break;
            }
        }        

        if (newHappinessLevel != currentHappinessLevel)
        {
            //Something happend with the happiness level.
            currentHappinessLevel = newHappinessLevel;

            if (theDashboardHandler != null)
                theDashboardHandler.UpdateHappinessIcon(currentHappinessLevel);
        }
    }

    /// <summary>
    /// Function that gets called when the player enters the parking spot triggers.
    /// Makes sure we can start a level part.
    /// </summary>
    /// <param name="sender">The parking spot that's being entered</param>
    public void EnteredBothHitSpots(ParkingSpotTrigger sender, bool rightDirection)
    {
        // Triggers from parking spots other than the current part's are ignored. A wrong-direction
        // entry also leaves the park button disabled.
        if (currentLevelPart.TheParkingSpot == sender)
        {
            if(rightDirection)
            {
                if (this.theControllsHandler != null)
                {
                    theControllsHandler.SwitchEnabledStateButton(true);
                }
                // Until the tutorial is finished, arriving at a spot opens the tutorial popup at
                // step 3.
                if (!Singleton<GameManager>.Instance.HasFinishedTutorial())
                {
                    EventSystem.Instance.Raise(new Bus_UI.RequestSwitchPopUpEvent(Bus_UI.TypeOfPopup.TUTORIAL, false));
                    EventSystem.Instance.Raise(new Bus_UI.SelectTutorialEvent(3, false, true));
                }
            }
        }
    }

    /// <summary>
    /// Function that gets called when the player exits the parking spot triggers.
    /// </summary>
    /// <param name="sender">The parking spot that's being entered</param>
    public void LeftHitSpots(ParkingSpotTrigger sender)
    {
        // Leaving the current spot puts the state back to InGame and disables the park button.
        if (currentLevelPart.TheParkingSpot == sender)
        {
            currentLevelState = LevelState.InGame;
            theControllsHandler.SwitchEnabledStateButton(false);
        }
    }

    /// <summary>
    /// Records a parking and closes the current part: its passengers are seated and counted, and
    /// the arrival bonus is checked. The method returns true when another part was loaded, and
    /// false when this parking ended the level. The part is closed before the end check, so
    /// passengers at the final stop still count.
    /// </summary>
    private bool SetTimesParked(int newTimesParked)
    {
        timesParked = newTimesParked;
        EndCurrentLevelPhase();
        if (!CheckIfEndLevelPhase())
        {            
            Singleton<MissionManager>.Instance.CheckMissionsDuringGameTime(false, false, totalAmountOfMistakes, totalAmountOfPassengersTransported, (int)theCarController.speed, (int)totalTimeForLevel, (int)currentLevelPart.TimeForThisLevelPart, (int)currentHappiness, Mission.CheckTime.CheckAtEndOfLevelPart);
            LoadNextLevelPhase();
            return true;
        }

        return false;
    }

    public void SetCarStartPosition()
    {
        //Go to the locaton of the first parkingspot
        if (currentLevel != null)
        {
            // The car is teleported onto part 0's parking spot, and this counts as the first
            // parking, so part 0's passengers are seated at once without a stop.
            Transform parkingSpotTransform = currentLevel.GetLevelPart(0).TheParkingSpot.transform;
            if (parkingSpotTransform != null)
            {
                theCarController.transform.position = parkingSpotTransform.position;
                theCarController.transform.rotation = parkingSpotTransform.rotation;
                SetTimesParked(timesParked + 1);
            }
        }
    }    

    /// <summary>
    /// What needs to happen at the end of a level phase.
    /// </summary>
    protected virtual void EndCurrentLevelPhase()
    {
        MakePassengersSitDown();
        // No arrival bonus for the automatic first parking (timesParked 1). From the second
        // parking on, the bonus is paid only if the part timer hasn't gone negative. The check
        // reads the finishing part, because LoadNextLevelPhase runs after this.
        if (timesParked > 1 && currentLevelPart.TimeForThisLevelPart >= 0f)
        {
            RewardPlayer(currentLevel.MyDifficulty.HappinessRewardForArrivingInTime, currentLevel.MyDifficulty.GoldRewardForArrivingInTime, "Arrived in time!");
        }
    }

    private void MakePassengersSitDown()
    {
        // Seats the stop's passengers instantly and adds their count to the passenger totals.
        AddSeatsToPlayersWithoutSeat(passengersOfThisLevelPart);
        foreach (Passenger p in passengersOfThisLevelPart)
        {
            p.SitDown(false);
        }
        ChangePassengerAmount(passengersOfThisLevelPart.Count);
    }

    private void MakePassengersSitDownInBus()
    {
        AddSeatsToPlayersWithoutSeat(passengersInBus);
        foreach (Passenger p in passengersInBus)
        {
            p.SitDown(false);
        }
    }

    /// <summary>
    /// Collects the unseated passengers into a new list, because AddSeatsToPlayers removes entries
    /// from the list it gets. The caller's list is therefore left unchanged.
    /// </summary>
    private void AddSeatsToPlayersWithoutSeat(List<Passenger> thePassengers)
    {
        List<Passenger> thePassengersWithoutSeat = new List<Passenger>();
        foreach (Passenger p in thePassengers)
        {
            if (p.MySeat == null)
            {
                thePassengersWithoutSeat.Add(p);
            }
        }
        AddSeatsToPlayers(thePassengersWithoutSeat);
    }

    /// <summary>
    /// Pairs random passengers with random free seats until one side runs out. For example, 5
    /// passengers and 3 free seats give 3 seated and 2 with MySeat still null. Both picks use the
    /// integer Random.Range, so the upper bound is exclusive and seatsLeft matches the shrinking
    /// availableSeats count.
    /// </summary>
    private void AddSeatsToPlayers(List<Passenger> thePassengers)
    {
        int thePassengersLength = thePassengers.Count;
        if (thePassengersLength <= 0)
        {
            return;
        }

        List<PlayerVariables.PassengerSeat> availableSeats = new List<PlayerVariables.PassengerSeat>();
        foreach (PlayerVariables.PassengerSeat p in thePlayerVariables.PlacesToSit)
        {
            if (p.Available)
            {
                availableSeats.Add(p);
            }
        }

        for (int seatsLeft = availableSeats.Count; seatsLeft > 0 && thePassengersLength > 0; seatsLeft--)
        {
            PlayerVariables.PassengerSeat seat = availableSeats[Random.Range(0, seatsLeft)];
            Passenger p = thePassengers[Random.Range(0, thePassengersLength)];
            p.MySeat = seat;
            seat.Available = false;
            thePassengers.Remove(p);
            thePassengersLength--;
            availableSeats.Remove(seat);
        }
    }

    /// <summary>
    /// Only the parking spot at index timesParked stays active, and it becomes currentLevelPart.
    /// All the other spots are hidden so their triggers can't fire.
    /// </summary>
    private void GetAndSetLevelParts()
    {
        for (int i = 0; i < currentLevel.TheLevelParts.Length; i++)
        {
            if (i == timesParked)
            {
                currentLevelPart = currentLevel.GetLevelPart(timesParked);
                UtilityFunctions.ChangeActiveState(currentLevelPart.TheParkingSpot.gameObject, true);
            }
            else
            {
                UtilityFunctions.ChangeActiveState(currentLevel.TheLevelParts[i].TheParkingSpot.gameObject, false);
            }
        }
    }

    /// <summary>
    /// Checks If a level must be fully completed.
    /// </summary>
    /// <returns>true: yes, false: no.</returns>
    public bool CheckIfEndLevelPhase()
    {        
        // Ending the level is a side effect of this check, so it should be called only when a
        // parking has just been counted.
        if (timesParked >= currentLevel.TheLevelParts.Length)
        {
            EndLevel(false);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void CarIsDamaged(float remainingLife, float maxLife)
    {        
        // Ends the level as lost once the remaining life drops below zero, whatever the maximum
        // life is.
        if(remainingLife < 0)
        {
            EndLevel(true);
        }
    }

    private void EndLevel(bool lost)
    {        
        // The last level of a pack is also checked against end-of-pack missions before the normal
        // end-of-level check.
        if (currentLevelIsLastLevel)
        {
            Singleton<MissionManager>.Instance.CheckMissionsDuringGameTime(true, true, totalAmountOfMistakes, totalAmountOfPassengersTransported, (int)theCarController.speed, (int)totalTimeForLevel, (int)currentLevelPart.TimeForThisLevelPart, (int)currentHappiness, Mission.CheckTime.CheckAtEndOfLevelPack);
        }

        Singleton<MissionManager>.Instance.CheckMissionsDuringGameTime(true, currentLevelIsLastLevel, totalAmountOfMistakes, totalAmountOfPassengersTransported, (int)theCarController.speed, (int)totalTimeForLevel, (int)currentLevelPart.TimeForThisLevelPart, (int)currentHappiness, Mission.CheckTime.CheckAtEndOfLevel);

        Singleton<AudioManager>.Instance.PlayLevelCompleteSound();

        //freeze the car.
        theCarController.GetComponent<Rigidbody>().isKinematic = true;

        // The happiness multiplier scales only the passenger fees. For example, 8 passengers at
        // 100 each with multiplier 1.5, a 300 penalty and a 100 bonus give 1200 - 300 + 100 =
        // 1000. Negative results are clamped to 0.
        int endScore = (int)((float)totalAmountOfPassengersTransported * feePerPassenger * currentHappinessLevel.HappinessMultiplier - totalPenaltyAmount + totalGoldBonusAmount);
        if (endScore < 0)
        {
            endScore = 0;
        }

        bool completedNewLevelOrPackage = false;
        // Only a new best score is stored, and that counts as progress worth saving.
        if (endScore > Singleton<GameManager>.Instance.CurrentLevel.Score)
        {
            Singleton<GameManager>.Instance.CurrentLevel.Score = endScore;
            completedNewLevelOrPackage = true;
        }

        if (!currentLevelIsLastLevel)
        {
            // For levels that aren't the last of their pack, the level GetNextLevel(1) returns is
            // unlocked if it was still locked.
            Level unlockNextLevel = Singleton<GameManager>.Instance.GetNextLevel(1);
            if (unlockNextLevel != null)
            {
                if (!unlockNextLevel.Unlocked)
                {
                    unlockNextLevel.Unlocked = true;
                    completedNewLevelOrPackage = true;
                }
            }
        }
        else
        {
            // The level-pack analytics event is sent only while the cloned level is not yet marked
            // Completed.
            if (!currentLevel.Completed)
            {
                Analytics.gua.sendEventHit("Level Pack", "Level Pack " + Singleton<GameManager>.Instance.CurrentLevelPackIndex.ToString(), "Finished Level Pack " + Singleton<GameManager>.Instance.CurrentLevelPackIndex.ToString(), 0);
                Debug.Log("Finished Level Pack " + Singleton<GameManager>.Instance.CurrentLevelPackIndex.ToString());
            }
            
        }       

        // The first completion marks the level, sends the level analytics event and forces a save.
        // Level data is saved only when the score, the unlock or the completion changed.
        if (!Singleton<GameManager>.Instance.CurrentLevel.Completed)
        {
            Singleton<GameManager>.Instance.CurrentLevel.Completed = true;
            Analytics.gua.sendEventHit("Level Pack", "Level Pack " + Singleton<GameManager>.Instance.CurrentLevelPackIndex.ToString(), "Finished Level " + Singleton<GameManager>.Instance.CurrentLevelIndex.ToString(), 0);
            completedNewLevelOrPackage = true;
        }
        if (completedNewLevelOrPackage)
        {
            Singleton<SaveScore>.Instance.SaveLevelData();
        }


        // The end score is added to the player's money on every finish, even when it is not a new
        // best.
        Singleton<SaveScore>.Instance.Money += endScore;        
        EventSystem.Instance.Raise(new Bus_UI.RequestSwitchPanelEvent(Bus_UI.TypeOfPanel.GAME_SCREEN_WIN, false));

        if (theLevelCompletePanel != null)
        {
            // The summary shows the passenger fees without the multiplier, the multiplier on its
            // own, and penalties and bonuses combined into one net number.
            theLevelCompletePanel.SetLevelCompleteScreen(totalAmountOfPassengersTransported, totalAmountOfPassengersTransported * feePerPassenger, currentHappinessLevel.HappinessMultiplier, (int)((-totalPenaltyAmount) + totalGoldBonusAmount), endScore);
        }

        Singleton<MissionManager>.Instance.CompleteMissions();
    }

    /// <summary>
    /// Goes to the next level, or back to the level select after the last level of a pack.
    /// </summary>
    public void GoToNextLevel()
    {
        // After the last level of a pack, it selects the pack, forces the level select panel and
        // returns to the main menu. Otherwise it asks for the next level through a
        // SelectLevelEvent.
        if (currentLevelIsLastLevel)
        {
            EventSystem.Instance.Raise(new SelectLevelPackEvent(false, 1, true, false));
            Singleton<GameManager>.Instance.ForcedStartingPanel = Bus_UI.TypeOfPanel.LEVEL_SELECT;
            EventSystem.Instance.Raise(new Bus_UI.RequestSwitchSceneEvent(Bus_UI.TypeOfScene.MAIN_MENU));
        }
        else
        {
            EventSystem.Instance.Raise(new SelectLevelEvent(1, true, true, Bus_UI.TypeOfScene.GAME, Bus_UI.TypeOfPanel.NONE));
        }
    }

    /// <summary>
    /// Destroys the level, the bus, all created passengers in the world and the driver, then resets all working variables.
    /// </summary>
    private void DestroyCurrentLevel()
    {
        // Pause is held on during teardown so Update skips the destroyed objects, and it is
        // cleared once the variables are reset.
        pause = true;
        //Destroy Level
        if (currentLevel != null)
        {
            DestroyImmediate(currentLevel.gameObject);
        }

        //Destroy Bus
        if (theCarController != null)
        {
            DestroyImmediate(theCarController.gameObject);
        }

        //Destroy Passengers
        for(int i=passengersInWorld.Count-1; i>=0; i--)
        {
            Passenger p = passengersInWorld[i];
            if (p != null)
            {
                DestroyImmediate(p.gameObject);
            }
        }

        if (theDriver != null)
        {
            DestroyImmediate(theDriver.gameObject);
        }

        ResetVariables();
        pause = false;
    }

    /// <summary>
    /// Resets all working variables to initial state
    /// </summary>
    private void ResetVariables()
    {
        passengersInWorld = new List<Passenger>();
        passengersOfThisLevelPart = new List<Passenger>();
        passengersWalkOutBus = new List<Passenger>();
        passengersInBus = new List<Passenger>();

        // Clearing the level, part and tier returns the reward handlers to their no-level
        // behaviour. The null tier also makes the next Start refresh the happiness icon.
        currentLevel = null;
        currentLevelPart = null;
        currentDifficulty = null;
        currentHappiness = 0;
        currentHappinessLevel = null;
        currentAmountOfPassengers = 0;
        totalAmountOfPassengersTransported = 0;
        totalPenaltyAmount = 0;
        totalAmountOfMistakes = 0;
        totalGoldBonusAmount = 0;

        // timesParked goes back to 0 so the next Start counts the start position as parking 1
        // again.
        timesParked = 0;
        
        thePlayerVariables = null;
        theCarController = null;
        this.thePenaltyRewardHandler.Reset();
        theDriver = null;

        brakeLevel = 0;
        brakePenaltyReceived = false;
    }

    /// <summary>
    /// GetAndSetLevelParts must run first because the passenger steps read currentLevelPart. The
    /// stop counter shows the parts left: with 4 parts, right after the start (timesParked 1) it
    /// shows 3.
    /// </summary>
    private void LoadNextLevelPhase()
    {
        GetAndSetLevelParts();
        SetPassengersLevelPart();
        SetPassengersInBus();
        PlacePassengersLevelPart();
        MakePassengersSitDownInBus();
        thePlayerVariables.TheDirectionalArrow.Target = currentLevelPart.TheParkingSpot.transform;
        int amountOfLevelsToGo = currentLevel.TheLevelParts.Length - timesParked;
        UpdateBusStopText(amountOfLevelsToGo);
    }

    private void UpdateBusStopText(int amountOfLevelsToGo)
    {
        if (theDashboardHandler != null)
        {
            theDashboardHandler.UpdateBusStops(amountOfLevelsToGo);
        }
    }

    /// <summary>
    /// Replaces the waiting group with PassengersAtParkingSpot fresh clones of random prefabs, all
    /// set to idle. With no prefabs configured the group stays empty.
    /// </summary>
    private void SetPassengersLevelPart()
    {
        int lenghtOfPossiblePassengers = allPossiblePassengers.Length;
        passengersOfThisLevelPart.Clear();
        if (lenghtOfPossiblePassengers > 0)
        {
            for (int i = 0; i < currentLevelPart.PassengersAtParkingSpot; i++)
            {
                GameObject newPassenger = Instantiate(allPossiblePassengers[Random.Range(0, lenghtOfPossiblePassengers)].gameObject);
                Passenger newPassengerScript = newPassenger.GetComponent<Passenger>();
                passengersInWorld.Add(newPassengerScript);
                passengersOfThisLevelPart.Add(newPassengerScript);
                newPassengerScript.SetToIdle();
            }
        }
    }

    private void SetPassengersInBus()
    {
        int lenghtOfPossiblePassengers = allPossiblePassengers.Length;
        // Between 1 and 3 passengers are added to the bus per part. With 2 or 3 added, 1 to one
        // less than that walk out. With 1 added, Random.Range(1, 1) returns 1, so that single
        // passenger walks out.
        int amountInBus = Random.Range(1, 4);
        // The passengers who walk out are the first amountOutOfBus of those placed in the bus here.
        // Both lists keep growing with every level part and are only cleared in ResetVariables.
        int amountOutOfBus = Random.Range(1, amountInBus);
        
        if (lenghtOfPossiblePassengers > 0)
        {
            for (int i = 0; i < amountInBus; i++)
            {
                GameObject newPassenger = Instantiate(allPossiblePassengers[Random.Range(0, lenghtOfPossiblePassengers)].gameObject);
                Passenger newPassengerScript = newPassenger.GetComponent<Passenger>();
                passengersInBus.Add(newPassengerScript);
                newPassengerScript.SetToIdle();
                // Taxi passengers inside the car are hidden. OnPanelSwitch shows them again when
                // they walk out.
                if (Constants.CURRENT_CAR_TYPE == CarType.Taxi)
                {
                    newPassengerScript.gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < amountOutOfBus; i++)
            {
                passengersWalkOutBus.Add(passengersInBus[passengersInBus.Count - amountInBus + i]);
            }
        }
    }

    private void PlacePassengersLevelPart()
    {
        if (currentLevelPart.PlaceForPassengersToStandIn != null)
        {
            Bounds area = currentLevelPart.PlaceForPassengersToStandIn.bounds;
            foreach (Passenger p in passengersOfThisLevelPart)
            {
                float newX = Random.Range(area.min.x, area.max.x);
                float newZ = Random.Range(area.min.z, area.max.z);
                p.transform.position = new Vector3(newX, area.center.y, newZ);
                p.transform.LookAt(currentLevelPart.TheParkingSpot.transform);
            }
        }
    }

    /// <summary>
    /// Single path for every reward and penalty. Negative gold counts as one mistake and adds its
    /// magnitude to the penalties, while zero or positive gold adds to the bonuses. For example, a
    /// red light with a 50 gold penalty arrives as -50 and gives one mistake and a penalty of 50.
    /// Negative happiness also plays the audience scream. Afterwards the live gold and the
    /// happiness tier are recalculated.
    /// </summary>
    private void RewardPlayer(float happinessReward, float goldReward, string popUpText)
    {
        if (goldReward < 0)
        {
            totalAmountOfMistakes++;
            totalPenaltyAmount += Mathf.Abs(goldReward);
        }
        else
        {
            totalGoldBonusAmount += goldReward;
        }

		
		if (happinessReward < 0) {
			Singleton<AudioManager>.Instance.PlayAudienceScreamSound();
		}
		currentHappiness += happinessReward;

        if (thePenaltyRewardHandler != null)
        {
            thePenaltyRewardHandler.ShowPopUpText(popUpText, (int)goldReward);
        }

        UpdateGoldEarned();
        RecalculateHappinessLevel();
    }
}
