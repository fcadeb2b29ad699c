using Assets.RoadSegments;
using UnityEngine;

namespace Assets.Instructions
{
   /// <summary>
   /// Button that queues the what's new messages; it is visible only on the start menu.
   /// </summary>
   public class WhatsNewButtonScript : MonoBehaviour
   {
#pragma warning disable 0649
      public Sprite DayNightCycle;
      public Sprite CharacterSelection;
      public Sprite UiSprite;
#pragma warning restore 0649

      public void ShowWhatsNew()
      {
         // Clearing first means repeated presses do not stack duplicate copies of the three
         // messages.
         InformationMessageManager.ClearAllMessages();
         InformationMessageManager.AddMessageWithImage("Day/Night Cycle", "The game will now transition from day to night depending on your device time", DayNightCycle);
         InformationMessageManager.AddMessageWithImage("Character Selection", "At the start of a game you can now select a particular character, each with their own unique power up", CharacterSelection);
         InformationMessageManager.AddMessageWithImage("New UI", "The game's UI has undergone a face lift. The new grunge style better complainants the city environment", UiSprite);
      }

      private void Update()
      {
         // Runs every frame, so the button shows or hides as soon as the start menu state changes.
         // Its other components and its children are toggled, not this object, so Update keeps
         // running to show them again.
         foreach (Behaviour behaviour in this.GetComponents<Behaviour>())
            if (behaviour != this) behaviour.enabled = RoadManager.IsAtStartMenu;
         foreach (Transform child in this.transform)
            child.gameObject.SetActive(RoadManager.IsAtStartMenu);
      }
   }
}
