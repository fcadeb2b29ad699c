/*
 * Moves the main camera in one of two modes. A glide, started by SnapCameraToPosition or its
 * wrappers, steps x and z toward a target over 50 Update calls. Height rises toward maximum zoom
 * in the first half and falls to the target height in the second, then a one-shot completion
 * action runs. Glide state is static and shared by every instance. Without a glide, the newest
 * registered controller (this camera by default) pans, zooms and follows the player or selected
 * car from stick and touch input, clamped to the maze bounds, and stores click raycasts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.ObserverPattern;
using cakeslice;
using Assets.Instructions;
using Assets.MenuItems.Dialogs;
using Assets.MenuItems.NewUI;
using Assets.MenuItems.NewUI.ButtonMenu;
using Assets.PointsOfInterest;
using Assets.RoadSegments;
using Assets.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Assets.Camera
{
    public class MobileCamera : NotifierBehaviour,IControlCamera
    {

        #region Fields

        /// <summary>
        /// Glide state: SnapCameraToPosition writes these and Update consumes them, one step per
        /// frame.
        /// </summary>
        private static bool m_IsTranslating;
        private static Vector3 m_DestionationPosition;
        private static Vector3 m_PositionIncrement;

        /// <summary>
        /// Every target z is reduced by 0.5, so a target at z = 10 puts the camera at z = 9.5.
        /// </summary>
        private const float CameraZOffset = 0.5f;

        private static int m_CurrentTranslationCount;
        private static bool m_IsFollowingPlayer;
        private static bool m_IsFollowingSelectedCar;
        /// <summary>
        /// A glide climbs for the first 25 steps and descends for the remaining 25.
        /// </summary>
        private const int NumberOfUpdatesToCompleteTranslation = 50;
        
        /// <summary>
        /// Lowest camera height allowed when bounds clamping is enabled.
        /// </summary>
        private const float MinZoom = 0.5f;

        /// <summary>
        /// Height offset added on top of the base height. It is clamped to the range 0 to max zoom
        /// each input frame, and snaps reset it to 0.
        /// </summary>
        private float m_ZoomAmount;

        /// <summary>
        /// Screen position of the previous single-finger touch, used to compute drag deltas.
        /// </summary>
        private Vector2 m_LastPoint;
        private Rect m_MazeBounds;
        /// <summary>
        /// One-shot callback run when the current glide finishes; the snap wrappers set it before
        /// the glide starts.
        /// </summary>
        private static Action m_ActionToExecute;
        /// <summary>
        /// Set by a pinch so that single-finger drags are ignored until a touch begins or is
        /// canceled again.
        /// </summary>
        private bool m_WasLastTouchMultiTouch;

        /// <summary>
        /// Actions that the X and Y buttons cycle through; m_CameraActionIndex marks the one most
        /// recently run.
        /// </summary>
        private List<System.Action> m_CameraActions;
        private int m_CameraActionIndex;
        private bool m_IsCarSelectorShowing;
        public Button CarSelectorButton;
        public OutlineEffect OutlineEffect;

        public static MobileCamera Current;

        /// <summary>
        /// The last entry of m_CameraControllers is always the active controller that Update
        /// delegates to.
        /// </summary>
        private IControlCamera m_CurrentCameraController;
        private List<IControlCamera> m_CameraControllers;
        /// <summary>
        /// Vector3.zero means no look-at target during a glide.
        /// </summary>
        private static Vector3 m_LookAtLocation;
        
        #endregion

        #region Properties

        private UnityEngine.Camera m_MainCamera;
        /// <summary>
        /// Looks up Camera.main on first use or after the cached camera becomes null, then returns
        /// the cached reference.
        /// </summary>
        public UnityEngine.Camera MainCamera
        {
            get
            {
                if (m_MainCamera == null)
                {
                    m_MainCamera = UnityEngine.Camera.main;
                }

                return m_MainCamera;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the static Current, registers this camera as the base controller, and creates the
        /// empty action list, which AddActionToCamersActions needs before it can be used.
        /// </summary>
        private void Start()
        {
            Current = this;
            m_LastPoint = Vector2.zero;
            m_WasLastTouchMultiTouch = false;

            AddCameraController(this);
            ClearCameraActions();

            CamearBoundsEnabled = true;
            m_IsCarSelectorShowing = false;

            if (CarSelectorButton != null)
            {
                CarSelectorButton.gameObject.SetActive(m_IsCarSelectorShowing);
            }

        }

        public void FocusCarSelector()
        {
            if (CarSelectorButton != null && CarSelectorButton.gameObject != null)
            {
                UiFocusHelper.SetSelectedGameObject(CarSelectorButton.gameObject);
            }
        }

        /// <summary>
        /// The order added here is the cycling order: X moves forward through character,
        /// destination and selected car, and Y moves backward.
        /// </summary>
        public void AddAllCameraActions()
        {
            ClearCameraActions();
            AddActionToCamersActions(SnapCameraToCharacter);
            AddActionToCamersActions(SnapCameraToDestination);
            AddActionToCamersActions(SnapCameraToSelectedCar);

        }

        public void ClearCameraActions()
        {
            m_CameraActions = new List<Action>();
            m_CameraActionIndex = 0;
        }

        public void AddActionToCamersActions(Action actionToAdd)
        {
            // Delegates that are already present are ignored, so adding the same snap method twice
            // leaves one entry.
            if (!m_CameraActions.Contains(actionToAdd))
            {
                m_CameraActions.Add(actionToAdd);
            }
        }

        /// <summary>
        /// Vector3 is passed by value, so clamping changes only this copy before it is assigned. x
        /// is kept between xMin and width, z between yMin and height, and y between 0.5 and the
        /// road manager's max zoom; for example y = 0.2 becomes 0.5.
        /// </summary>
        private void EnsurePositionIsInsideMap(Vector3 newPosition)
        {
            if (newPosition.x > m_MazeBounds.width)
            {
                newPosition.x = m_MazeBounds.width;
            }

            if (newPosition.x < m_MazeBounds.xMin)
            {
                newPosition.x = m_MazeBounds.xMin;
            }

            if (newPosition.z < m_MazeBounds.yMin)
            {
                newPosition.z = m_MazeBounds.yMin;
            }

            if (newPosition.z > m_MazeBounds.height)
            {
                newPosition.z = m_MazeBounds.height;
            }

            if (newPosition.y > RoadManager.GetMaxZoom())
            {
                newPosition.y = RoadManager.GetMaxZoom();
            }

            if (newPosition.y < MinZoom)
            {
                newPosition.y = MinZoom;
            }

            MainCamera.transform.position = newPosition;
        }

        public bool IsCarSelectorShowing
        {
            get { return m_IsCarSelectorShowing; }
        }

        public void AddCameraController(IControlCamera cameraController)
        {
            // The list is rebuilt when it is missing or holds a null entry, which drops every
            // earlier controller; the added controller then becomes the active one.
            if (m_CameraControllers == null || m_CameraControllers.Any(c => c == null))
            {
                m_CameraControllers = new List<IControlCamera>();
            }

            m_CameraControllers.Add(cameraController);
            m_CurrentCameraController = m_CameraControllers.Last();
        } 

        public void RemoveCameraController()
        {
            // Pops the top controller but never the last one left, so one controller always
            // remains.
            if (m_CameraControllers != null && m_CameraControllers.Count > 1)
            {
                m_CameraControllers.RemoveAt(m_CameraControllers.Count - 1);
                m_CurrentCameraController = m_CameraControllers.Last();
            }
        }

        public void RemoveCameraController<T>() where T : IControlCamera
        {
            // Matches the exact runtime type T only, not subclasses, and removes the first match.
            // A single remaining controller is never removed. Afterwards the last entry becomes
            // active, even when the removed controller was not on top.
            if (m_CameraControllers != null && m_CameraControllers.Count > 1)
            {
                var camToRemove = m_CameraControllers.FirstOrDefault(x => x.GetType() == typeof(T));
                if (camToRemove != null)
                {
                    m_CameraControllers.Remove(camToRemove);
                    m_CurrentCameraController = m_CameraControllers.Last();
                }
            }
        }

        /// <summary>
        /// Moves one coordinate toward its destination by the increment without overshooting, and
        /// leaves it unchanged when it already equals the destination. For example, 9.8 toward 10
        /// with an increment of 0.5 returns 10.
        /// </summary>
        private float UpdateTranslationElemnt(float cameraPosition, float desintation, float increment)
        {
            var result = cameraPosition;
            if (cameraPosition < desintation)
            {
                result = cameraPosition + increment;
                if (result > desintation)
                {
                    result = desintation;
                }
            }
            else if (cameraPosition > desintation)
            {
                result = cameraPosition - increment;
                if (result < desintation)
                {
                    result = desintation;
                }
            }

            return result;
        }

        private void Update()
        {
            // Nothing moves while a camera transition is running, so both glides and input are
            // paused.
            if (CameraTransitionManager.HasActiveTransitions)
            {
                return;
            }

            var currentposition = MainCamera.transform.position;
            if (m_IsTranslating)
            {
                if (m_CurrentTranslationCount != NumberOfUpdatesToCompleteTranslation)
                {
                    var x = UpdateTranslationElemnt(currentposition.x, m_DestionationPosition.x, m_PositionIncrement.x);
                    var z = UpdateTranslationElemnt(currentposition.z, m_DestionationPosition.z, m_PositionIncrement.z);

                    // At step 25 the vertical speed is recomputed from the current height to the
                    // target height over the remaining 25 steps, so the descent ends on the target
                    // height.
                    if (m_CurrentTranslationCount == NumberOfUpdatesToCompleteTranslation/2)
                    {
                        m_PositionIncrement.y = Math.Abs(MainCamera.transform.position.y - m_DestionationPosition.y)/
                                                (NumberOfUpdatesToCompleteTranslation/2);
                    }

                    float y;
                    // During the first half the camera climbs, capped at max zoom.
                    if (m_CurrentTranslationCount < (NumberOfUpdatesToCompleteTranslation/2))
                    {
                        y = currentposition.y + m_PositionIncrement.y;
                        if (y > RoadManager.GetMaxZoom())
                        {
                            y = RoadManager.GetMaxZoom();
                        }
                    }
                    else
                    {
                        y = currentposition.y - m_PositionIncrement.y;
                        if (y < m_DestionationPosition.y)
                        {
                            y = m_DestionationPosition.y;
                        }
                    }

                    MainCamera.transform.position = new Vector3(x, y, z);

                    // During a look-at glide the camera is turned toward the target on every step,
                    // not only at the end.
                    if (m_LookAtLocation != Vector3.zero)
                    {
                        MainCamera.transform.LookAt(m_LookAtLocation);
                    }
                    m_CurrentTranslationCount++;
                }
                else
                {
                    // The completion action is cleared before it runs, so it fires only once per
                    // glide and a glide it starts keeps its own completion action.
                    m_IsTranslating = false;

                    if (m_ActionToExecute != null)
                    {
                        var actionToExecute = m_ActionToExecute;
                        m_ActionToExecute = null;
                        actionToExecute();
                    }
                }
            }
            else
            {
                // Input handling stops for this frame when the input mapper reports false.
                if (!InputMapper.UpdateAxisinput())
                {
                    return;
                }

                // Open dialogs block both click raycasts and camera movement.
                if (!DialogController.HasActiveDialogs())
                {
                    SetRayCastObject();
                    // With this camera as the active controller this runs UpdateCameraPosition
                    // below; StaticCamera's version does nothing, which freezes the view.
                    m_CurrentCameraController.UpdateCameraPosition();
                }
                
            }
        }

        /// <summary>
        /// When false, new positions are applied without clamping to the maze or zoom limits.
        /// </summary>
        public bool CamearBoundsEnabled { get; set; }

        public void ResetIsCarSelectorShowing()
        {
            m_IsCarSelectorShowing = false;
        }

        public void ShowCarSelector()
        {
            // Open dialogs block the change. The listener notification, focus change and button
            // activation happen only on the hidden-to-shown transition, but the menu is asked to
            // hide on every call.
            if (DialogController.HasActiveDialogs())
            {
                return;
            }

            if (!m_IsCarSelectorShowing)
            {
                NotifyListeners(NotificationAction.CarSelectorShown);

                UiFocusHelper.SetSelectedGameObject(CarSelectorButton.gameObject);
                m_IsCarSelectorShowing = true;
                SetCarSelectorAsActive();
            }

            MenuControllerScript.Current.AnimateMenuToHide();
        }

        public void SetCarSelectorAsActive()
        {
            if (CarSelectorButton != null)
            {
                CarSelectorButton.gameObject.SetActive(m_IsCarSelectorShowing);
            }
        }

        public void HideCarSelector()
        {
            if (DialogController.HasActiveDialogs())
            {
                return;
            }

            // On the shown-to-hidden transition, focus returns to the previously selected element,
            // or to the first menu item if nothing was restored; the menu is asked to show on
            // every call.
            if (m_IsCarSelectorShowing)
            {
                NotifyListeners(NotificationAction.CarSelectorHidden);

                // restore the fromer ui element
                UiFocusHelper.ResetPreviouslySelectedGameObject();

                if (UiFocusHelper.CurrentSelectedGameObject == null)
                {
                    MenuControllerScript.HighlightFirstMenuItem();
                }

                m_IsCarSelectorShowing = false;
                SetCarSelectorAsInActive();

            }

            MenuControllerScript.Current.AnimateMenuToShow();
        }

        public void SetCarSelectorAsInActive()
        {
            if (CarSelectorButton != null)
            {
                CarSelectorButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Also ends a running glide, leaving the camera wherever it is at that point.
        /// </summary>
        public void StopCameraFollowingObject()
        {
            m_IsFollowingPlayer = false;
            m_IsFollowingSelectedCar = false;
            m_IsTranslating = false;
        }

        /// <summary>
        /// Glides to a point 2 units above the player with zoom reset, then marks the player as
        /// followed. Following is applied in UpdateCameraPosition, which runs only after the glide
        /// ends.
        /// </summary>
        public void SnapCameraToCharacter()
        {
            var playerPosition = RoadManager.Character.Position;
            playerPosition.y = 2;
            m_ZoomAmount = 0;
            SnapCameraToPosition(playerPosition);
            m_IsFollowingSelectedCar = false;
            m_IsFollowingPlayer = true;
            NotifyListeners(NotificationAction.NavigateToPlayerButtonPressed);
        }

        public void SetIsFollowingPlayer()
        {
            m_IsFollowingPlayer = true;
        }

        public void SnapCameraToCharacterWithAction(Action actionToExecuteWhenComplete)
        {
            // Set before the snap because SnapCameraToPosition does not touch m_ActionToExecute,
            // so the callback survives and runs when this glide finishes.
            m_ActionToExecute = actionToExecuteWhenComplete;
            SnapCameraToCharacter();
        }

        public void SnapCameraToDestinationWithAction(Action actionToExecuteWhenComplete)
        {
            m_ActionToExecute = actionToExecuteWhenComplete;
            SnapCameraToDestination();
        }

        public void SnapCameraToDestination()
        {
            // Like the character snap, but the camera is left in place after the glide instead of
            // following anything.
            var destinationPosition = RoadManager.DestinationSegment.Position;
            destinationPosition.y = 2;
            m_ZoomAmount = 0;
            SnapCameraToPosition(destinationPosition);
            m_IsFollowingPlayer = false;
            m_IsFollowingSelectedCar = false;
            NotifyListeners(NotificationAction.NavigateToDestinationButtonPressed);
        }

        public void SnapCameraToSelectedCar()
        {
            // Glides to the selected car and then keeps following it until the user pans.
            var carPosition = RoadManager.SelectedCar.Position;
            carPosition.y = 2;
            m_ZoomAmount = 0;
            SnapCameraToPosition(carPosition);
            m_IsFollowingPlayer = false;
            m_IsFollowingSelectedCar = true;
            NotifyListeners(NotificationAction.NavigateToSelectedCarButtonPressed);
        }
        
        /// <summary>
        /// Starts a glide. For example, with the camera at (0, 10, 0) and a target of (10, 2, 20),
        /// the destination becomes (10, 2, 19.5), the x step is 10/50 = 0.2 and the z step is
        /// 19.5/50 = 0.39. The climb step is the distance from the current height to max zoom
        /// divided by 25.
        /// </summary>
        public void SnapCameraToPosition(Vector3 position)
        {
            m_IsTranslating = true;
            m_CurrentTranslationCount = 0;
            m_DestionationPosition = new Vector3(position.x, position.y, position.z - CameraZOffset);

            var cameraPosition = MainCamera.transform.position;
            var xDiff = Math.Round(Math.Abs(cameraPosition.x) - m_DestionationPosition.x);
            var zDiff = Math.Round(Math.Abs(cameraPosition.z) - m_DestionationPosition.z);

            var xIncrement = Math.Abs(cameraPosition.x - m_DestionationPosition.x) / NumberOfUpdatesToCompleteTranslation;
            var zIncrement = Math.Abs(cameraPosition.z - m_DestionationPosition.z) / NumberOfUpdatesToCompleteTranslation;

            float yIncrement = 0;
            // When both rounded differences computed here are zero, the climb step stays zero, so
            // a glide to roughly the same spot does not rise first.
            if (!xDiff.Equals(0) || !zDiff.Equals(0))
            {
                yIncrement = Math.Abs(cameraPosition.y - RoadManager.GetMaxZoom()) / (NumberOfUpdatesToCompleteTranslation / 2);
            }
            
            m_PositionIncrement = new Vector3(xIncrement, yIncrement, zIncrement);
        }

        public void ClearLookAtTarget()
        {
            m_LookAtLocation = Vector3.zero;
        }

        /// <summary>
        /// Wraps the caller's action so the look-at target is cleared before that action runs. The
        /// location's own y becomes the final height, unlike the snap methods that force it to 2.
        /// </summary>
        public void SnapCameraToLocationWithLookAtObject(Vector3 location, Vector3 lookAtLocation, Action actionToExecute)
        {
            m_IsFollowingPlayer = false;
            m_IsFollowingSelectedCar = false;
            m_LookAtLocation = lookAtLocation;
            m_ActionToExecute = () =>
            {
                ClearLookAtTarget();
                actionToExecute();
            };

            SnapCameraToPosition(location);
        }

        public void SnapCameraToLocationWithAction(Vector3 location, Action actionToExecute)
        {
            m_IsFollowingPlayer = false;
            m_IsFollowingSelectedCar = false;
            m_ActionToExecute = actionToExecute;
            SnapCameraToPosition(location);
        }


        /// <summary>
        /// A mouse-button release reports the mouse position. The controller A button instead
        /// reports the car selector button's transform position as the screen point to raycast
        /// through.
        /// </summary>
        public bool HasScreenBeenClicked(out Vector3 position)
        {
            if (Input.GetMouseButtonUp(0))
            {
                position = Input.mousePosition;
                return true;
            }
            else if (Input.GetButtonDown(InputMapper.XboxController.A))
            {
                position = CarSelectorButton.transform.position;
                return true;
            }

            position = Vector3.zero;
            return false;
        }

        private GameObject m_HitGameObject;
        private bool m_HasObjectHit;
        /// <summary>
        /// Skipped while an enabled point of interest is current. A click whose ray hits something
        /// within 100 units stores the hit object, and a click that misses clears it. Frames
        /// without a click keep the previous result, so GetRayCastObject can return the same hit on
        /// later frames.
        /// </summary>
        private void SetRayCastObject()
        {
            if (PointOfInterest.Current != null && PointOfInterest.Current.IsEnabled)
            {
                return;
            }

            Vector3 position;
            if (HasScreenBeenClicked(out position) && !MenuControllerScript.HasButtonBeenPressed)
            {
                var ray = MainCamera.ScreenPointToRay(position);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100f))
                {
                    m_HitGameObject = hit.collider.gameObject;
                    m_HasObjectHit = true;
                    return;
                }
                else
                {
                    m_HasObjectHit = false;
                    m_HitGameObject = null;
                }
            }
        }

        /// <summary>
        /// Returns the result stored by SetRayCastObject; nothing is recomputed here.
        /// </summary>
        public bool GetRayCastObject(out GameObject gameObjectHit)
        {
            gameObjectHit = m_HitGameObject;
            return m_HasObjectHit;
        }

        public void UpdateCameraPosition()
        {
            // Y steps backward with wraparound. With three actions and index 0, Y moves to index 2
            // and runs the selected-car snap; X from index 2 wraps to 0.
            if (Input.GetButtonDown(InputMapper.XboxController.Y) && m_CameraActions.Any())
            {
                m_CameraActionIndex--;
                if (m_CameraActionIndex < 0)
                {
                    m_CameraActionIndex = m_CameraActions.Count - 1;
                }

                var action = m_CameraActions.ElementAt(m_CameraActionIndex);
                action();
            }

            if (Input.GetButtonDown(InputMapper.XboxController.X) && m_CameraActions.Any())
            {
                m_CameraActionIndex++;
                if (m_CameraActionIndex > m_CameraActions.Count - 1)
                {
                    m_CameraActionIndex = 0;
                }

                var action = m_CameraActions.ElementAt(m_CameraActionIndex);
                action();
            }

            // With a gamepad connected and the game in a selectable, unpaused, unfinished state,
            // holding either bumper hides the car selector and releasing both shows it. This is
            // evaluated every frame.
            if (!RoadManager.IsGamePaused &&
                RoadManager.CanUserSelectCar &&
                !RoadManager.IsGameComplete &&
                InputMapper.IsGamePadConnected &&
                MenuControllerScript.Current.HasVisibleItems && !InformationMessageManager.UserCanInteractWithCurrentMessage)
            {
                if (Input.GetButton(InputMapper.XboxController.RightBumper) ||
                    Input.GetButton(InputMapper.XboxController.LeftBumper))
                {
                    HideCarSelector();
                }
                else
                {
                    ShowCarSelector();
                }
            }

            // Without a controller the car selector is hidden every frame.
            if (!InputMapper.IsPlayingWithController)
            {
                HideCarSelector();
            }
            
            var xAxisValue = InputMapper.XAxisValue;
            var yAxisValue = InputMapper.ZAxisValue;
            m_ZoomAmount += InputMapper.YAxisValue;

            // While the car selector is showing, the movement axes also pan the camera, on top of
            // the camera axes.
            if (m_IsCarSelectorShowing && !RoadManager.IsGamePaused)
            {
                xAxisValue += InputMapper.Horizontal;
                yAxisValue += InputMapper.Vertical;
            }

            // Any pan input stops following, so the next frames no longer snap back to the player
            // or car.
            if (xAxisValue != 0 || yAxisValue != 0)
            {
                m_IsFollowingPlayer = false;
                m_IsFollowingSelectedCar = false;
            }

            // move camera to player
            var playerPosition = RoadManager.Character.ModelPosition;
            var position =
                MainCamera.transform.position;
            // The base height is the player model's height plus 2, and the zoom offset is added
            // later, so the camera height is playerY + 2 + zoom before clamping.
            position.y = playerPosition.y + 2;

            // move the camera
            if (m_ZoomAmount > RoadManager.GetMaxZoom())
            {
                m_ZoomAmount = RoadManager.GetMaxZoom();
            }

            if (m_ZoomAmount < 0)
            {
                m_ZoomAmount = 0;
            }

            if (m_IsFollowingPlayer)
            {
                position = new Vector3(playerPosition.x, position.y, playerPosition.z - CameraZOffset);
            }

            if (m_IsFollowingSelectedCar)
            {
                var carCoords = RoadManager.SelectedCar.Position;
                position = new Vector3(carCoords.x, position.y, carCoords.z - CameraZOffset);
            }

            // set the new position
            const float scale = 20;
            // Pan distance is axis × height / 20. At height 4 a full axis value moves 0.2 units;
            // at height 10 it moves 0.5 units, so panning is faster when zoomed out.
            var magnitude = scale/position.y;


            var newPosition = new Vector3(position.x + xAxisValue/magnitude,
                position.y + m_ZoomAmount,
                position.z + yAxisValue/magnitude);

            m_MazeBounds = RoadManager.GetMazeBounds();

            // Single-finger drag. The view moves opposite to the finger by delta × height / 600,
            // so a 60-pixel drag at height 10 moves 1 unit. Any drag pans, but only moves larger
            // than 20 pixels on an axis stop following.
            if (Input.touchCount == 1 && !MenuControllerScript.HasButtonBeenPressed && !DialogController.HasActiveDialogs())
            {
                var touch = Input.touches[0];
                if (touch.phase == TouchPhase.Began)
                {
                    m_LastPoint = touch.position;
                    m_WasLastTouchMultiTouch = false;
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    if (!m_WasLastTouchMultiTouch)
                    {
                        var x = touch.position.x - m_LastPoint.x;
                        var y = touch.position.y - m_LastPoint.y;

                        if (Math.Abs(x) > 20 || Math.Abs(y) > 20)
                        {
                            m_IsFollowingPlayer = false;
                            m_IsFollowingSelectedCar = false;
                        }
                        const float xzscale = 300;
                        magnitude = xzscale/newPosition.y;

                        newPosition -= new Vector3(x/2f/magnitude, 0, y/2f/magnitude);
                        m_LastPoint = touch.position;
                        m_WasLastTouchMultiTouch = false;
                    }
                }
                else if (touch.phase == TouchPhase.Canceled)
                {
                    m_LastPoint = touch.position;
                    m_WasLastTouchMultiTouch = false;
                }
            }

            // Pinch zoom. Spreading the fingers lowers the zoom offset by 0.05 per pixel of added
            // distance, so 40 pixels lowers it by 2. This runs after newPosition is built, so it
            // takes effect, clamped, on the next frame.
            if (Input.touchCount == 2)
            {
                // Store both touches.
                var touchZero = Input.GetTouch(0);
                var touchOne = Input.GetTouch(1);

                // Find the position in the previous frame of each touch.
                if (touchZero.phase == TouchPhase.Moved && touchOne.phase == TouchPhase.Moved)
                {
                    m_WasLastTouchMultiTouch = true;

                    var touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    var touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                    var prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    var touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
                    var deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
                    m_ZoomAmount += -deltaMagnitudeDiff * 0.05f;
                }
            }

            // The final position is applied here, clamped by EnsurePositionIsInsideMap when bounds
            // are enabled.
            if (CamearBoundsEnabled)
            {
                EnsurePositionIsInsideMap(newPosition);
            }
            else
            {
                MainCamera.transform.position = newPosition;
            }
        }

        #endregion
    }
}
