/*
 * Moves one pooled helicopter through spawning, take-off, flight and landing between helipads, and
 * blends its looping engine sound from one pitch to another. TakeOff records mission and
 * achievement stats, clears the other pads, looks up the destination and has the current pad run
 * its take-off path. When that path ends, NavigateToDestination hands the helicopter to the
 * destination pad's landing path, and the end of that path calls LandedAtHelipad. PlaySound stores
 * a start pitch and a target pitch that Update blends each frame. RotateTo0 sets a flag that
 * Update uses to turn the body upright. PlaySound, Spawn and Hide all use the audio source that
 * Initialize creates, so Initialize has to run first.
 */
using Assets.MusicAndSound;
using Assets.RoadSegments;
using UnityEngine;

namespace Assets.Helicopter
{
   public class Helicopter : MonoBehaviour
   {
      /// <summary>
      /// Set by RotateTo0 and cleared by Update once the rotation matches m_TargetQuaternion.
      /// </summary>
      private bool m_IsRotating;
      private Quaternion m_TargetQuaternion;

      private AudioSource m_AudioSource;
      /// <summary>
      /// Blend progress used as the Lerp factor. PlaySound resets it to 0, and Mathf.Lerp clamps
      /// anything past 1, so the pitch then holds at the target.
      /// </summary>
      private float m_Time;
      private float m_StartingPitch;
      private float m_TargetPitch;

#pragma warning disable 0649
      /// <summary>
      /// Landed is the only value that makes HasLanded and Helipad.HasHelicopterOnHelipad true.
      /// Spawn and TakeOff set Hovering.
      /// </summary>
      public HelicopterMovement HelicopterMovement { get; set; }

      public SWS.splineMove SplineMove;
      public bool HasPlayerIn { get; set; }

      public Animator Animator;

      public Helipad CurrentHelipad;
      public Helipad DesintationHelipad;

      public void Initialize()
      {
         m_AudioSource = CreateAudioSource();
         m_AudioSource.clip = MusicManager.GetAudioClip("Helicopter");
         // The pitch is set before PlaySound, so the blend starts and ends at 0.5 and no pitch
         // sweep is heard.
         m_AudioSource.pitch = 0.5f;

         PlaySound(m_AudioSource.pitch);
      }

      public void TakeOff(int desintatiionHelipadNumber)
      {
         // The helicopter flag and the counter are set before RaiseAchievementEvent, so its
         // all-transport check and its payload already include this trip.
         RoadManager.HasPlayerUsedHelicopterInCurrentMission = true;
         Player.Current.NumberOfHelicoptersEntered++;
         HelipadManager.Current.RaiseAchievementEvent();
         // Hides the helicopter on every pad except the one being left.
         HelipadManager.Current.ClearHelicoptersForLanding(this.CurrentHelipad);
         Animator.speed = 2f;

         // The first registered pad whose HelipadNumber equals the argument is chosen;
         // FirstOrDefault gives null when none matches.
         this.DesintationHelipad = HelipadManager.Current.GetHelipad(desintatiionHelipadNumber);

         // The pad is switched to take-off mode before attaching, because that mode decides which
         // path the spline mover is given. NavigateToDestination runs at the last waypoint.
         this.CurrentHelipad.SetFlightPathToTakeOff();
         this.CurrentHelipad.AttachHelicopterToFlightPath(this, NavigateToDestination);

         this.HelicopterMovement = HelicopterMovement.Hovering;
      }

      public void LandedAtHelipad(Helipad helipad)
      {
         PlaySound(0.5f);

         this.HelicopterMovement = HelicopterMovement.Landed;
         // Resets any tilt left from the flight so the helicopter sits level on the pad.
         this.gameObject.transform.rotation = Quaternion.identity;

         CurrentHelipad = helipad;
         Animator.speed = 1f;

         // Only a landing with the player aboard gets them out. The storm flag depends on the
         // active weather prefab's name at that moment.
         if (RoadManager.Character.IsPlayerInHelicopter)
         {
            RoadManager.Character.GetOutOfHelicopter();
            if (EnviroSky.instance != null && EnviroSky.instance.Weather.currentActiveWeatherPrefab.name == "Storm")
            {
               Player.Current.HasUsedHelicopterInThunderStorm = 1;
            }
         }
      }

      public void NavigateToDestination()
      {
         PlaySound(1f);
         // Unlinks the departure pad, so its HasHelicopterOnHelipad turns false and a later
         // ReachedPlatform there spawns another pooled helicopter.
         CurrentHelipad.HelicoptetAtPad = null;
         // The destination pad switches to its landing path, and its HelicopterLanded runs at the
         // path's end.
         DesintationHelipad.SetAsDestinationHelipad(this);
      }

      public bool HasLanded
      {
         get { return HelicopterMovement == HelicopterMovement.Landed; }
      }

      /// <summary>
      /// Re-routes a helicopter in flight: the new pad replaces the spline events and path with its
      /// own landing ones.
      /// </summary>
      public void ChangeDestination(Helipad helipad)
      {
         DesintationHelipad = helipad;

         NavigateToDestination();
      }

      /// <summary>
      /// Deactivation is what returns the helicopter to the pool, because GetAvaialbleHelicopter
      /// hands out only inactive helicopters.
      /// </summary>
      public void Hide()
      {
         this.gameObject.SetActive(false);
         m_AudioSource.Stop();
         SplineMove.Stop();
      }

      public void Spawn(Vector3 helicopterSpawnLocation)
      {
         this.gameObject.SetActive(true);
         this.gameObject.transform.position = helicopterSpawnLocation;
         this.HelicopterMovement = HelicopterMovement.Hovering;

         // Setting the pitch first makes PlaySound's start and target both 0.75, so the sound
         // starts at a steady pitch.
         this.m_AudioSource.pitch = 0.75f;
         PlaySound(this.m_AudioSource.pitch);
      }

      public void RotateTo0()
      {
         PlaySound(0.75f);
         // Called from the first waypoint's event. The target is always identity, so the
         // helicopter ends upright.
         m_IsRotating = true;
         m_TargetQuaternion = Quaternion.identity;
      }

      void Update()
      {
         if (m_AudioSource != null)
         {
            // 0.01 per second means a full pitch blend takes 100 seconds; each new pitch starts
            // its blend from 0.
            m_Time += 0.01f * Time.deltaTime;
            this.m_AudioSource.pitch = Mathf.Lerp(m_StartingPitch, m_TargetPitch, m_Time);
         }

         if (m_IsRotating)
         {
            var currentRotation = this.gameObject.transform.rotation;
            if (currentRotation != m_TargetQuaternion)
            {
               // Turns at most 3 degrees per frame. For example, a 45-degree tilt takes 15 frames,
               // and RotateTowards lands exactly on identity at the last step, which lets the else
               // branch end the rotation.
               this.gameObject.transform.rotation = Quaternion.RotateTowards(currentRotation, Quaternion.identity, 3f);
            }
            else
            {
               m_IsRotating = false;
            }
         }
      }

      private AudioSource CreateAudioSource()
      {
         // A 3D looping source: full volume within 1 unit, fading linearly to silent at 10 units.
         var audioSource = this.gameObject.AddComponent<AudioSource>();
         audioSource.playOnAwake = true;
         audioSource.minDistance = 1f;
         audioSource.maxDistance = 10f;
         audioSource.rolloffMode = AudioRolloffMode.Linear;
         audioSource.spatialBlend = 1f;
         audioSource.loop = true;

         return audioSource;
      }

      private void PlaySound(float pitch)
      {
         // Starting from the current pitch, which may be partway through a blend, keeps the pitch
         // from jumping.
         m_StartingPitch = m_AudioSource.pitch;
         m_TargetPitch = pitch;
         m_Time = 0f;
         m_AudioSource.volume = 0.15f;
         // Play restarts the clip from its beginning even if it is already playing.
         m_AudioSource.Play();
      }
   }
}
