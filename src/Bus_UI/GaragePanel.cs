/*
 * Drives the garage screen, where the player browses and buys cars, drivers and paint jobs while
 * seeing a live preview of the chosen car and driver. Browse events go from HandleGarageEvent to
 * HandleChangeIndex, which applies the item through HandleCustomization and then refreshes the
 * unlock, buy, play and Facebook buttons in ChangeUnlock. Tab changes and panel switches go
 * through HandleChangeTypeOfCustomization, which rebuilds missing previews and drops locked cars
 * or drivers back to item 0. The selections live in the CustomizationManager singleton, and money
 * and unlock flags are saved through SaveScore. The panel owns only the two preview objects and
 * destroys them when another panel is shown.
 */
using UnityEngine;
using WelbeVel.Events;
using UnityEngine.UI;
using Traffic;
using Bus_UI;
using UnityEngine.SceneManagement;

namespace Bus_UI
{
    public class GaragePanel : Panel
    {
        /// <summary>
        /// Parent for the car preview when the car type is Taxi; busHolder plays the same role for
        /// Bus.
        /// </summary>
        [SerializeField]
        private Transform carHolder;
        /// <summary>
        /// Parent for the driver preview with a Taxi; busDriverHolder is used with a Bus.
        /// </summary>
        [SerializeField]
        private Transform driverHolder;
        [SerializeField]
        private Transform busHolder;
        [SerializeField]
        private Transform busDriverHolder;


        /// <summary>
        /// Preview instances this panel creates and destroys. Null means no preview exists, and
        /// HandleChangeTypeOfCustomization then rebuilds it from the saved selection.
        /// </summary>
        private RCCCarControllerV2 theCar;
        private AnimatedPerson theDriver;

        [SerializeField]
        private Button buyButton;
        [SerializeField]
        private Button playButton;
        [SerializeField]
        private GameObject unlockButtonParent;
        [SerializeField]
        private Text unlockButtonText;

        [SerializeField]
        private GameObject facebookButton;

        /// <summary>
        /// Tab highlight, re-parented under the car, colour or driver button of the active tab.
        /// </summary>
        [SerializeField]
        private Transform highLight;
        [SerializeField]
        private Transform carButton;
        [SerializeField]
        private Transform colorButton;
        [SerializeField]
        private Transform driverButton;

        /// <summary>
        /// Index of the item shown in the active tab, and the base for relative steps in
        /// HandleGarageEvent. On a tab change it is reloaded from the saved car, driver or paint
        /// index.
        /// </summary>
        private int index;
        /// <summary>
        /// Active tab. With None every switch in this class falls through, and None is turned into
        /// Car when the panel is entered.
        /// </summary>
        public CustomizationManager.TypeOfCustomization SelectedCustomization    = CustomizationManager.TypeOfCustomization.Car;

        private CarType currentCarType;

        #region EventsAndDatabase

        /// <summary>
        /// Listeners are added here and removed in OnDisable with the same handlers, so a disabled
        /// panel receives no garage, tab, panel-switch or Facebook events.
        /// </summary>
        private void OnEnable()
        {
            EventSystem.Instance.AddListener<SelectGarageEvent>(HandleGarageEvent);
            EventSystem.Instance.AddListener<SelectTypeOfCustomization>(HandleSelectTypeOfCustomization);
            EventSystem.Instance.AddListener<SucceededSwitchPanelEvent>(HandleChangePanelEvent);
            EventSystem.Instance.AddListener<FacebookEvent>(HandleFacebookButton);
        }

        private void OnDisable()
        {
            EventSystem.Instance.RemoveListener<SelectGarageEvent>(HandleGarageEvent);
            EventSystem.Instance.RemoveListener<SelectTypeOfCustomization>(HandleSelectTypeOfCustomization);
            EventSystem.Instance.RemoveListener<SucceededSwitchPanelEvent>(HandleChangePanelEvent);
            EventSystem.Instance.RemoveListener<FacebookEvent>(HandleFacebookButton);
        }

        /// <summary>
        /// Unlocks the current car for free when it is flagged as unlockable by a Facebook like,
        /// saves the data and swaps the buttons to Play. This happens whichever tab is active.
        /// </summary>
        private void HandleFacebookButton(FacebookEvent e)
        {
            if(Singleton<CustomizationManager>.Instance.CurrentCar != null && Singleton<CustomizationManager>.Instance.CurrentCar.UnlockableByLikingFacebook)
            {
                Singleton<CustomizationManager>.Instance.CurrentCar.Unlocked = true;
                Singleton<SaveScore>.Instance.SaveCustomizationData();
                SwitchButtons(true);
            }

            
        }

        /// <summary>
        /// On entering the garage, asks once for a rating after the first login and rebuilds the
        /// previews; leaving the garage puts a locked car, driver or paint back to item 0, saves
        /// the choice and destroys both previews.
        /// </summary>
        private void HandleChangePanelEvent(SucceededSwitchPanelEvent e)
        {
            if(e.theTypeOfPanelItWasChangedTo == this.MyType)
            {
                // Needs more than one login and AskForRating switched on; AlreadyAskedForRating is
                // set before the popup is raised.
                if(Singleton<SaveScore>.Instance.AmountOfLogins > 1 && !Singleton<SaveScore>.Instance.AlreadyAskedForRating && Singleton<SaveScore>.Instance.AskForRating)
                {
                    Singleton<SaveScore>.Instance.AlreadyAskedForRating = true;
                    EventSystem.Instance.Raise(new RequestSwitchPopUpEvent(TypeOfPopup.RATE_GAME, false));
                }

                

                // reset true on the next line forces the rebuild even though the tab does not
                // change, because the previews were destroyed when the garage was left.
                if (SelectedCustomization == CustomizationManager.TypeOfCustomization.None)
                {
                    SelectedCustomization = CustomizationManager.TypeOfCustomization.Car;
                }
                HandleChangeTypeOfCustomization(SelectedCustomization, true);
            }
            else
            {
                // theCar is only non-null after the garage was entered, so switches between other
                // panels skip the fall-back and the save.
                if (theCar != null)
                {
                    // The tab's own fall-back to item 0, as on entering or switching tabs.
                    HandleChangeTypeOfCustomization(SelectedCustomization, true);
                    Singleton<SaveScore>.Instance.SaveCustomizationData();
                }
                // Destroys both previews; the next entry rebuilds them from SelectedCar and
                // SelectedDriver.
                ResetAll();
            }
            

            
        }

        private void HandleGarageEvent(SelectGarageEvent e)
        {
            // With tab None the length stays 0.
            int length = 0;

            switch (SelectedCustomization)
            {
                case CustomizationManager.TypeOfCustomization.Car:
                    length = Singleton<CustomizationManager>.Instance.CarDataLength;
                    break;
                case CustomizationManager.TypeOfCustomization.Driver:
                    length = Singleton<CustomizationManager>.Instance.DriverLength;
                    break;
                case CustomizationManager.TypeOfCustomization.Paint:
                    // The paint count comes from the current car, so each car can have its own
                    // number of paints.
                    length = Singleton<CustomizationManager>.Instance.CurrentCar.CarPaintLength;
                    break;
                default:
                    break;
            }

            // The event's index and its stop-at-end and add-to-current flags go to
            // UtilityFunctions.CalculateSelectedId, together with the range 0 to length and the
            // current index.
            int newIndex = UtilityFunctions.CalculateSelectedId(e.index, e.stopAtEnd, 0, length, e.addToCurrentSelectedId, this.index);

            HandleChangeIndex(newIndex);

                
        }

        /// <summary>
        /// Applies the item before ChangeUnlock, because ChangeUnlock reads the CurrentCar,
        /// CurrentDriver or paint that HandleCustomization has just set.
        /// </summary>
        private void HandleChangeIndex(int newIndex)
        {
            index = newIndex;
            HandleCustomization(index, SelectedCustomization);

            ChangeUnlock();
        }

        private void ChangeUnlock()
        {
            // Defaults for tab None: nothing counts as unlocked, and the label shows int.MaxValue,
            // 2147483647, as the price.
            int cost = int.MaxValue;
            bool unlocked = false;
            bool shareOnFacebookUnlocked = false;

            switch (SelectedCustomization)
            {
                case CustomizationManager.TypeOfCustomization.Car:
                    unlocked = Singleton<CustomizationManager>.Instance.CurrentCar.Unlocked;
                    cost = Singleton<CustomizationManager>.Instance.CurrentCar.CarCost;
                    shareOnFacebookUnlocked = Singleton<CustomizationManager>.Instance.CurrentCar.UnlockableByLikingFacebook;
                    break;
                case CustomizationManager.TypeOfCustomization.Driver:
                    unlocked = Singleton<CustomizationManager>.Instance.CurrentDriver.Unlocked;
                    cost = Singleton<CustomizationManager>.Instance.CurrentDriver.DriverCost;
                    break;
                case CustomizationManager.TypeOfCustomization.Paint:
                    unlocked = Singleton<CustomizationManager>.Instance.CurrentCar.CurrentCarPaint.Unlocked;
                    cost = Singleton<CustomizationManager>.Instance.CurrentCar.CurrentCarPaint.PaintCost;
                    break;
                default:
                    break;
            }

            // Only the car tab sets the flag, so the Facebook button appears only for a flagged
            // car while LikedOnFaceBook is false. For example, a flagged, locked car shows it.
            if(shareOnFacebookUnlocked && !Singleton<SaveScore>.Instance.LikedOnFaceBook)
            {
                UtilityFunctions.ChangeActiveState(facebookButton, true);
            }
            else
            {
                UtilityFunctions.ChangeActiveState(facebookButton, false);
            }

            unlockButtonText.text = "Unlock for: " + cost;
            

            // Runs last, so for an unlocked item it also hides the Facebook button that may have
            // just been shown above.
            SwitchButtons(unlocked);
        }

        /// <summary>
        /// Makes the item at _index current in CustomizationManager and stores that index as the
        /// saved selection. For a car or driver it replaces the preview, and for paint it recolours
        /// the current car. _index is used directly as an array index, so it must be within CarData
        /// or Drivers.
        /// </summary>
        private void HandleCustomization(int _index, CustomizationManager.TypeOfCustomization _theCustomization)
        {
            
            // The car type picks the holder below; types other than Taxi and Bus leave the preview
            // where instantiation put it.
            currentCarType = Singleton<CustomizationManager>.Instance.CurrentCar.CarType;

            switch (_theCustomization)
            {
                
                case CustomizationManager.TypeOfCustomization.Car:
                    // The old preview is destroyed first, so two cars never stand in the holder.
                    ResetCar();
                   
                    Singleton<CustomizationManager>.Instance.CurrentCar = Singleton<CustomizationManager>.Instance.CarData[_index];
                    Singleton<CustomizationManager>.Instance.SelectedCar = _index;
                    theCar = Singleton<CustomizationManager>.Instance.CurrentCar.QuickInstantiateCarController();
                    // The kinematic body and the disabled controller keep the preview from falling
                    // or driving.
                    theCar.GetComponent<Rigidbody>().isKinematic = true;
                    theCar.enabled = false;

                    switch (currentCarType)
                    {
                        case CarType.Taxi:
                            theCar.transform.parent = carHolder;
                            break;
                        case CarType.Bus:
                            theCar.transform.parent = busHolder;
                            break;
                        default:
                            break;
                    }

                    // Zero local rotation and position and unit scale seat the preview exactly on
                    // the holder's origin, whatever transform the prefab had.
                    theCar.transform.localEulerAngles = Vector3.zero;
                    theCar.transform.localPosition = Vector3.zero;
                    theCar.transform.localScale = Vector3.one;
                    break;

                case CustomizationManager.TypeOfCustomization.Driver:
                    ResetDriver();
                    
                    Singleton<CustomizationManager>.Instance.CurrentDriver = Singleton<CustomizationManager>.Instance.Drivers[_index];
                    Singleton<CustomizationManager>.Instance.SelectedDriver = _index;
                    theDriver = Singleton<CustomizationManager>.Instance.CurrentDriver.InstantiateDriverClass();
                    
                    switch (currentCarType)
                    {
                        case CarType.Taxi:
                            theDriver.transform.parent = driverHolder;
                            break;
                        case CarType.Bus:
                            theDriver.transform.parent = busDriverHolder;
                            break;
                        default:
                            break;
                    }

                    theDriver.transform.localEulerAngles = Vector3.zero;
                    theDriver.transform.localPosition = Vector3.zero;
                    theDriver.transform.localScale = Vector3.one;
                    // Idle pose; its animation is advanced from Update.
                    theDriver.SetToIdle();
                    break;

                case CustomizationManager.TypeOfCustomization.Paint:

                    Singleton<CustomizationManager>.Instance.CurrentCar.CustomizePaint(false, _index);

                    break;
            }

            
        }

        /// <summary>
        /// A locked item shows the unlock label and Buy and hides Play; an unlocked item does the
        /// reverse. The Facebook button is only ever hidden here, and ChangeUnlock decides when to
        /// show it.
        /// </summary>
        private void SwitchButtons(bool unlocked)
        {
            UtilityFunctions.ChangeActiveState(unlockButtonParent, !unlocked);
            UtilityFunctions.ChangeActiveState(buyButton.gameObject,    !unlocked);
            UtilityFunctions.ChangeActiveState(playButton.gameObject,   unlocked);

            if(unlocked)
            {
                UtilityFunctions.ChangeActiveState(facebookButton, false);
            }
        }

        /// <summary>
        /// Buys the item shown in the active tab, reading its cost and lock state the same way
        /// ChangeUnlock does. An item that is already unlocked does nothing.
        /// </summary>
        public void TryToBuy()
        {
            int cost = int.MaxValue;
            bool unlocked = false;

            switch (SelectedCustomization)
            {
                case CustomizationManager.TypeOfCustomization.Car:
                    unlocked = Singleton<CustomizationManager>.Instance.CurrentCar.Unlocked;
                    cost = Singleton<CustomizationManager>.Instance.CurrentCar.CarCost;

                    break;
                case CustomizationManager.TypeOfCustomization.Driver:
                    unlocked = Singleton<CustomizationManager>.Instance.CurrentDriver.Unlocked;
                    cost = Singleton<CustomizationManager>.Instance.CurrentDriver.DriverCost;

                    break;
                case CustomizationManager.TypeOfCustomization.Paint:
                    unlocked = Singleton<CustomizationManager>.Instance.CurrentCar.CurrentCarPaint.Unlocked;
                    cost = Singleton<CustomizationManager>.Instance.CurrentCar.CurrentCarPaint.PaintCost;

                    break;
                default:
                    break;
            }

            if (!unlocked)
            {
                // Example: with Money 500 and cost 300, Money drops to 200, the item is unlocked
                // and saved, the buy sound plays and Play is shown. With Money 200, only the
                // not-enough-gold popup is raised and nothing changes.
                if (Singleton<SaveScore>.Instance.Money >= cost)
                {
                    Singleton<SaveScore>.Instance.Money -= cost;

                    switch (SelectedCustomization)
                    {
                        case CustomizationManager.TypeOfCustomization.Car:
                            Singleton<CustomizationManager>.Instance.CurrentCar.Unlocked = true;
                            break;
                        case CustomizationManager.TypeOfCustomization.Driver:
                            Singleton<CustomizationManager>.Instance.CurrentDriver.Unlocked = true;
                            break;
                        case CustomizationManager.TypeOfCustomization.Paint:
                            Singleton<CustomizationManager>.Instance.CurrentCar.CurrentCarPaint.Unlocked = true;
                            break;
                        default:
                            break;
                    }

                    // Saves the new unlock flag before the buttons change.
                    Singleton<SaveScore>.Instance.SaveCustomizationData();
                    
                    Singleton<AudioManager>.Instance.PlayBuySound();
                    SwitchButtons(true);

                }
                else
                {
                    EventSystem.Instance.Raise(new RequestSwitchPopUpEvent(TypeOfPopup.NOT_ENOUGH_GOLD, false));
                }

            }
        }
        #endregion

        /// <summary>
        /// Advances the driver preview's animation each frame, but only while a driver preview
        /// exists.
        /// </summary>
        private void Update()
        {
            if (theDriver != null)
            {
                theDriver.AnimatedPersonUpdate();
            }
            
        }
        #region SelectionChange

        

        /// <summary>
        /// Tab button events pass reset false, so choosing the tab that is already active does
        /// nothing.
        /// </summary>
        private void HandleSelectTypeOfCustomization(SelectTypeOfCustomization e)
        {
            HandleChangeTypeOfCustomization(e.TheTypeOfCustomizationSelected, false);
        }

        

        #endregion

        #region ResetMethods

        
        private void ResetAll()
        {
            ResetCar();
            ResetDriver();
        }

        /// <summary>
        /// DestroyImmediate removes the preview at once rather than at the end of the frame, so a
        /// replacement created in the same call is alone under the holder. The field is cleared so
        /// that null checks see no preview.
        /// </summary>
        private void ResetCar()
        {
            if(theCar != null)
            {
                DestroyImmediate(theCar.gameObject);
                theCar = null;
            }
        }

        private void ResetDriver()
        {
            if( theDriver != null)
            {
                DestroyImmediate(theDriver.gameObject);
                theDriver = null;
            }
        }

        /// <summary>
        /// Switches to another tab, or refreshes the current one when reset is true. A missing
        /// preview is rebuilt from the saved selection, and a preview whose car or driver is locked
        /// falls back to item 0. For example, leaving the car tab on locked car 3 rebuilds car 0
        /// and saves SelectedCar as 0.
        /// </summary>
        private void HandleChangeTypeOfCustomization(CustomizationManager.TypeOfCustomization typeOfCustomization, bool reset = false)
        {
            if (typeOfCustomization != SelectedCustomization || reset == true)
            {

                if(theCar == null)
                {
                    HandleCustomization(Singleton<CustomizationManager>.Instance.SelectedCar, CustomizationManager.TypeOfCustomization.Car);
                }
                else if(!Singleton<CustomizationManager>.Instance.CurrentCar.Unlocked)
                {
                    HandleCustomization(0, CustomizationManager.TypeOfCustomization.Car);
                }

                if (theDriver == null)
                {
                    HandleCustomization(Singleton<CustomizationManager>.Instance.SelectedDriver, CustomizationManager.TypeOfCustomization.Driver);
                }
                else if(!Singleton<CustomizationManager>.Instance.CurrentDriver.Unlocked)
                {
                    HandleCustomization(0, CustomizationManager.TypeOfCustomization.Driver);
                }

                // SelectedCustomization still holds the previous tab here, so this runs when
                // leaving the paint tab or refreshing it. A missing or locked paint goes back to
                // paint 0.
                if(SelectedCustomization == CustomizationManager.TypeOfCustomization.Paint)
                {
                    if(Singleton<CustomizationManager>.Instance.CurrentCar.CurrentCarPaint == null || !Singleton<CustomizationManager>.Instance.CurrentCar.CurrentCarPaint.Unlocked)
                        HandleCustomization(0, CustomizationManager.TypeOfCustomization.Paint);
                }


                switch (typeOfCustomization)
                {
                    case CustomizationManager.TypeOfCustomization.Car:

                        // SetParent with worldPositionStays false keeps the highlight's local
                        // offset, so it sits the same way on each button.
                        highLight.SetParent(carButton, false);
                        SelectedCustomization = typeOfCustomization;

                        index = Singleton<CustomizationManager>.Instance.SelectedCar;
                       
                        break;
                    case CustomizationManager.TypeOfCustomization.Driver:

                        highLight.SetParent(driverButton, false);
                        SelectedCustomization = typeOfCustomization;

                        index = Singleton<CustomizationManager>.Instance.SelectedDriver;
                      

                        break;
                    case CustomizationManager.TypeOfCustomization.Paint:

                        highLight.SetParent(colorButton, false);
                        SelectedCustomization = typeOfCustomization;

                        index = Singleton<CustomizationManager>.Instance.CurrentCar.CurrentCarPaintIndex;

                        break;
                    default:
                        break;
                }

                // Refreshes the buttons for the item of the newly active tab.
                ChangeUnlock();
            }



            
        }

        #endregion

    }
}
