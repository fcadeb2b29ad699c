/*
 * A Unity panel that shows one carousel item at a time: its title, subject text, lock state and a
 * loaded 3D model. Show opens the panel and stores a callback, and the next and previous buttons
 * move the carousel and redraw it. The select button applies the item's effect. When a callback is
 * stored, it also hides the panel, runs the callback and clears the displayed model. Start must
 * run first because it creates the carousel and the display.
 */
using System;
using Assets.CarouselSelector.Implentations;
using Assets.CarouselSelector.Interfaces;
using Assets.MenuItems.NewUI;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.CarouselSelector.UI
{
    public class CarouselUIScript : MonoBehaviour
    {
        /// <summary>
        /// Set in Start to the instance that started most recently, so other code can reach the
        /// panel.
        /// </summary>
        public static CarouselUIScript Current;
        public Button SelectButton;
        public Text TitleText;
        public Text SubjectText;
        public GameObject LockedImage;
        public Text LockedText;
        
        
        private ICarousel m_ICarousel;
        private Action m_ActionOnceSelected;
        private ICarouselDiaplay m_ICarouselDiaplay;

        public string SelectedItemName { get; private set; }
        
        private void Start()
        {
            Current = this;
            m_ICarousel = new CharacterSelectionCarousel();
            m_ICarousel.InitialiseCarousel();
            m_ICarouselDiaplay = new GameObjectCarouselDisplay();
            // The panel stays hidden until Show is called.
            gameObject.SetActive(false);
        }

        public void NextButtonClicked()
        {
            m_ICarousel.MoveToNextItem();
            UpdateUi();
        }

        public Vector3 CanvasPosition
        {
            get { return gameObject.transform.position; }
        }

        public Vector3 CameraPosition
        {
            // 0.8 units against the panel's right direction and 0.2 units up from its position.
            get { return (gameObject.transform.position -(gameObject.transform.right.normalized * 0.8f)) + new Vector3(0,0.2f,0); }
        }
        

        public void PreviousButtonClicked()
        {
            m_ICarousel.MoveToPreviousItem();
            UpdateUi();

        }

        public void SelectButtonClicked()
        {
            // Selecting a locked item does nothing.
            if (m_ICarousel.SelectedItem.IsSelectable)
            {
                m_ICarousel.SelectedItem.OnItemSelected();
                if (m_ActionOnceSelected != null)
                {
                    // Recorded before the callback runs, so the callback can read which model was
                    // chosen.
                    SelectedItemName = m_ICarousel.SelectedItem.GameObjectName;
                    gameObject.SetActive(false);
                    m_ActionOnceSelected();
                    m_ICarouselDiaplay.Cleanup();
                    
                }

            }
        }

        public void Show(Action action)
        {
            gameObject.SetActive(true);
            UiFocusHelper.SetSelectedGameObject(SelectButton.gameObject);
            UpdateUi();
            // Stored after UpdateUi. If the action is null, selecting still applies the item's
            // effect but leaves the panel open.
            m_ActionOnceSelected = action;
        }
        
        private void UpdateUi()
        {
            TitleText.text = m_ICarousel.SelectedItem.Title;
            SubjectText.text = m_ICarousel.SelectedItem.SubjectText;
            // The model is placed at the panel's position, turned 30 degrees about the vertical
            // axis relative to the panel.
            m_ICarouselDiaplay.LoadVisualItem(m_ICarousel.SelectedItem.GameObjectName, gameObject.transform.position, gameObject.transform.rotation * Quaternion.Euler(0,-30,0));
            LockedImage.SetActive(m_ICarousel.SelectedItem.IsSelectable == false);
            LockedText.text = m_ICarousel.SelectedItem.RequirmentToUnlockText;
        }
    }
}
