/*
 * Shows the current level pack on the level select screen: its picture, its colour on the tinted
 * images, the object groups meant for a locked or unlocked pack, and one button per level with a
 * lock on the locked ones. It refreshes on Start, when a pack switch succeeds and when the car
 * type changes. On a car type change it reads the pack from GameManager rather than from the
 * event.
 */
using UnityEngine;
using WelbeVel.Events;
using UnityEngine.UI;
using System;

namespace Bus_UI
{
    public class LevelSelectPanel : Panel
    {
        [SerializeField]
        RawImage levelImage;

        [SerializeField]
        Image[] coloredImages;

        [SerializeField]
        GameObject[] showOnLocked;

        [SerializeField]
        GameObject[] showOnUnlocked;

        [Serializable]
        private class ButtonImage
        {
            public GameObject Parent;
            public GameObject Lock;
        }

        [SerializeField]
        private ButtonImage[] levelButtons;

        
        private void OnEnable()
        {
            EventSystem.Instance.AddListener<SucceedSwitchLevelPackEvent>(HandleSwitchLevelPackEvent);
            EventSystem.Instance.AddListener<CarTypeSwitchEvent>(ReceivedEvent);

        }

        private void OnDisable()
        {
            EventSystem.Instance.RemoveListener<SucceedSwitchLevelPackEvent>(HandleSwitchLevelPackEvent);
            EventSystem.Instance.RemoveListener<CarTypeSwitchEvent>(ReceivedEvent);
        }

        /// <summary>
        /// Initial fill, since the listeners only react to later changes.
        /// </summary>
        private void Start()
        {
            LevelPack thePack = Singleton<GameManager>.Instance.CurrentLevelPack;
            
            ShowLevel(thePack);
        }

        private void HandleSwitchLevelPackEvent(SucceedSwitchLevelPackEvent e)
        {
            ShowLevel(e.SwitchedLevelPack);
        }

        /// <summary>
        /// The event's contents are not used; the current pack is read again.
        /// </summary>
        private void ReceivedEvent(CarTypeSwitchEvent evt)
        {
            LevelPack thePack = Singleton<GameManager>.Instance.CurrentLevelPack;
            ShowLevel(thePack);
        }

        private void ShowLevel(LevelPack theLevelPack)
        {
            // A null pack leaves the screen as it was.
            if(theLevelPack != null)
            {
                levelImage.texture = theLevelPack.PictureOfPack;

                // Empty slots in coloredImages, showOnLocked and showOnUnlocked are skipped.
                foreach (var image in coloredImages)
                {
                    if(image != null)
                    {
                        image.color = theLevelPack.ColorOfPack;
                    }
            }
                
                // Each object is toggled only when its state differs. A locked pack shows
                // showOnLocked and hides showOnUnlocked; an unlocked pack does the reverse.
                foreach (var item in showOnLocked)
                {
                    if(item != null)
                    {
                        if(item.activeSelf == theLevelPack.Unlocked)
                        {
                            item.SetActive(!theLevelPack.Unlocked);
                        }
                    }
                    
                }

                foreach (var item in showOnUnlocked)
                {
                    if(item != null)
                    {
                        if (item.activeSelf != theLevelPack.Unlocked)
                        {
                            item.SetActive(theLevelPack.Unlocked);
                        }
                    }
                    
                }

                int amountOfLevels = theLevelPack.LevelsOfThisPack.Length;

                // Buttons map to levels by position. With 10 buttons and 6 levels, buttons 0 to 5
                // are shown and 6 to 9 hidden, and levels beyond the button count get no button.
                // Entries of levelButtons are not null-checked, so each needs both Parent and Lock
                // set.
                for (int i = 0; i < levelButtons.Length; i++)
                {
                    ButtonImage current = levelButtons[i];
                    GameObject currentParent = current.Parent;

                    if (i < amountOfLevels)
                    {
                        if (!currentParent.activeSelf)
                        {
                            currentParent.SetActive(true);
                        }

                        // The lock overlay mirrors the level's Unlocked flag.
                        if (theLevelPack.LevelsOfThisPack[i].Unlocked)
                        {
                            if (current.Lock.activeSelf)
                            {
                                current.Lock.SetActive(false);
                            }
                        }
                        else
                        {
                            if (!current.Lock.activeSelf)
                            {
                                current.Lock.SetActive(true);
                            }
                        }

                    }
                    else
                    {
                        if (currentParent.activeSelf)
                        {
                            currentParent.SetActive(false);
                        }


                    };
                }
            }
            
        }

        

    }
}
