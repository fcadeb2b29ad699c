/*
 * Holds the ordered list of character items and a selected index that the UI moves forwards and
 * backwards through, wrapping at both ends. InitialiseCarousel fills the list and resets the
 * index. SelectedItem and both move methods rely on it having run first, because the list is only
 * created when the first item is added.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.CarouselSelector.Interfaces;

namespace Assets.CarouselSelector.Implentations
{
    public class CharacterSelectionCarousel : ICarousel
    {
        private List<ICarouselItem> m_Items;

        /// <summary>
        /// Index into m_Items. The move methods keep it within 0 to Count - 1.
        /// </summary>
        private int m_SelectedItemIndex;

        public ICarouselItem SelectedItem
        {
            get { return m_Items[m_SelectedItemIndex]; }
        }

        public int NumberOfVisibleItems
        {
            get { return 3; }
        }

        public bool AllowSelectionWrapping
        {
            get { return true; }
        }

        public void InitialiseCarousel()
        {
            // The order of these calls is the carousel order. Index 0, the always-selectable item,
            // is shown first. Calling InitialiseCarousel again appends ten more items but still
            // resets the index to 0.
            AddItemToCarousel(new Character1CarouselItem());
            AddItemToCarousel(new Character2CarouselItem());
            AddItemToCarousel(new Character3CarouselItem());
            AddItemToCarousel(new Character4CarouselItem());
            AddItemToCarousel(new Character5CarouselItem());
            AddItemToCarousel(new Character6CarouselItem());
            AddItemToCarousel(new Character7CarouselItem());
            AddItemToCarousel(new Character8CarouselItem());
            AddItemToCarousel(new Character9CarouselItem());
            AddItemToCarousel(new Character10CarouselItem());
            m_SelectedItemIndex = 0;
        }

        public void MoveToNextItem()
        {
            m_SelectedItemIndex++;
            // With ten items, index 9 steps to 10 and wraps to 0. The clamping branch only runs if
            // AllowSelectionWrapping returns false.
            if (m_SelectedItemIndex >= m_Items.Count())
            {
                if (AllowSelectionWrapping)
                {
                    m_SelectedItemIndex = 0;
                }
                else
                {
                    m_SelectedItemIndex = m_Items.Count() - 1;
                }
            }
        }

        public void MoveToPreviousItem()
        {
            m_SelectedItemIndex--;
            // Stepping back from 0 gives -1, which wraps to the last index (9 with ten items).
            if (m_SelectedItemIndex < 0)
            {
                if (AllowSelectionWrapping)
                {
                    m_SelectedItemIndex = m_Items.Count() - 1;
                }
                else
                {
                    m_SelectedItemIndex = 0;
                }
            }
        }


        public void AddItemToCarousel(ICarouselItem item)
        {
            // Created lazily, so a carousel that never received an item has a null list.
            if (m_Items == null)
            {
                m_Items = new List<ICarouselItem>();
            }
            m_Items.Add(item);
        }

        
    }
}
