/*
 * Moves a world-space panel to sit above a character and, each frame, copies that character's four
 * personality levels into sliders. A panel with no personality set, or sliders left unassigned,
 * just stays unchanged.
 */
using Assets.Characters;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.MenuItems.PersonalityUI
{
  public class PersonalityControlScript : MonoBehaviour
  {
    public Slider CharismaSlider;

    public Slider CommunicationSlider;

    public Slider HygieneSlider;

    public Slider SponteneitySlider;

    private Personality m_Personality;

    public void SetPersonality(Personality personality)
    {
      m_Personality = personality;
    }

    public void SetPosition(Vector3 position)
    {
      // Lifts the panel 0.90 units above the given point: (1, 2, 3) becomes (1, 2.9, 3).
      Vector3 positionToSet = new Vector3(position.x, position.y + 0.90f, position.z);
      gameObject.transform.position = positionToSet;
    }

    private void Update()
    {
      // Values are re-read every frame, so the sliders follow changes in the personality.
      if (m_Personality != null)
      {
        if (CharismaSlider != null) CharismaSlider.value = m_Personality.CharismaLevel;

        if (CommunicationSlider != null) CommunicationSlider.value = m_Personality.CommunicationLevel;

        if (HygieneSlider != null) HygieneSlider.value = m_Personality.PersonalHygieneLevel;

        if (SponteneitySlider != null) SponteneitySlider.value = m_Personality.SpontaneityLevel;
      }
    }

  }
}
