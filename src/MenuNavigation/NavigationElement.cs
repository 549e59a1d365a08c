using UnityEngine;

namespace MenuNavigation
{
    /// <summary>
    /// Represents an abstract base element in a navigation system.
    /// </summary>
    public abstract class NavigationElement : MonoBehaviour
    {
        #region Variables
        [Header("NavigationElement")]
        [SerializeField]
        public bool isDefault;

        [SerializeField]
        protected Scope scope;

        [SerializeField] private GameObject[] focusObjects;

        [SerializeField]
        public bool focusOnlyIfIsActive;

        [SerializeField, Header("Digital Navigation")]
        protected Navigation navigation;
        [SerializeField, Header("Analog Navigation")]
        protected NavigationLabel[] navigationV2;

        protected bool isScopeSetFromInspector;

        private bool isInitialized;
        private bool isActive;
        #endregion

        #region MonoBehaviour callbacks

        /// <summary>
        /// Runs once per element; OnEnable and the activate methods call it again only while
        /// isInitialized is false.
        /// </summary>
        protected virtual void Awake()
        {
            if (scope != null)
            {
                // Records that the scope came from the Inspector before SetScope can fill it from
                // the parent hierarchy.
                isScopeSetFromInspector = true;
            }

            TVTools();
            SetScope();
            isInitialized = true;
        }

        /// <summary>
        /// Subscribes only when detection has not finished yet. Once TVDetector.WasChecked is true
        /// no callback comes, so focus objects are kept and only shown through
        /// SetFocusObjectsState.
        /// </summary>
        private void TVTools()
        {
            if (TVDetector.WasChecked)
            {
                return;
            }
            TVDetector.OnTVCheck += OnTVCheck;
        }

        private void OnDestroy()
        {
            TVDetector.OnTVCheck -= OnTVCheck;
        }

        private void OnTVCheck(bool isTV)
        {
            // Unsubscribes at once so each element handles the detection result a single time.
            TVDetector.OnTVCheck -= OnTVCheck;
            if (!isTV)
            {
                // On non-TV devices the highlight markers are removed for good, not just hidden.
                DestroyFocusObjects();
                return;
            }
            // An element that was activated before detection finished shows its markers now that
            // the device is known to be a TV.
            if (isActive)
            {
                SetFocusObjectsState(true);
            }
        }

        // In some games custom PC UI prefabs have these objects wich are removed
        // by destroing them.
        private void DestroyFocusObjects()
        {
            if (focusObjects == null || focusObjects.Length <= 0)
            {
                return;
            }
            foreach (var focusObject in focusObjects)
            {
                Destroy(focusObject.gameObject);
            }
        }

        protected virtual void OnEnable()
        {
            if (!isInitialized)
            {
                // Covers OnEnable running before Awake has finished initialization.
                Awake();
            }
        }

        #endregion

        #region Public methods

        public Navigation GetNavigation()
        {
            return navigation;
        }

        public void SetNavigation(Navigation navigation)
        {
            this.navigation = navigation;
        }

        public void SetScope()
        {
            // Searches from the parent so that a Scope on this same GameObject is never picked as
            // the element's own scope. An existing scope is never overwritten.
            if (transform.parent != null && scope == null)
            {
                scope = transform.parent.GetComponentInParent<Scope>();
            }
        }

        public void SetScope(Scope scope)
        {
            this.scope = scope;
        }

        public Scope GetScope()
        {
            if (scope == null)
            {
                SetScope();
            }
            return scope;
        }
        /// <summary>
        /// Performs navigation so the input direction
        /// If elements has neighbor in this direction focus will be changed.
        /// Othervise focus will be trasferred to scope of this element.
        /// </summary>
        /// <param name="navigationInfo">Data about this navigation event.</param>
        public virtual void PerformNavigation(NavigationInfo navigationInfo)
        {
            NavigationElement element = GetElementAt(navigationInfo.Direction);
            NavigateTo(element, navigationInfo);
        }

        /// <summary>
        /// Finds the neighbor by the digital direction and navigates with the V2 data.
        /// </summary>
        public void PerformNavigation(NavigationInfo navigationInfo, NavigationInfoV2 navigationInfoV2)
        {
            NavigationElement element = GetElementAt(navigationInfo.Direction);
            NavigateTo(element, navigationInfoV2);
        }

        /// <summary>
        /// Performs navigation so the input direction and V2 used navigation type.
        /// If elements has neighbor in this direction focus will be changed.
        /// Othervise focus will be trasferred to scope of this element.
        /// </summary>
        /// <param name="navigationInfoV2">Data about this navigation event.</param>
        public virtual void PerformNavigation(NavigationInfoV2 navigationInfoV2)
        {
            // With no analog labels set up, the V2 direction is reduced to one of four digital
            // directions and the Navigation neighbours are used.
            if (navigationV2.Length == 0)
            {
                // if V2 navigation is empty use converted V1 navigation
                NavigationInfo navigationInfo = ConvertToDigitalDirection(navigationInfoV2.Direction);
                PerformNavigation(navigationInfo);
                return;
            }

            NavigationElement element = null;
            // The loop does not stop at the first match, so when several labels match, the last
            // one in the array wins.
            foreach (var label in navigationV2)
            {
                if (Utilities.IsMatch(label.direction, navigationInfoV2.Direction))
                {
                    element = label.element;
                }
            }

            // A null element here means no label matched, and NavigateTo then hands the event to
            // the scope.
            NavigateTo(element, navigationInfoV2);
        }

        private NavigationElement GetElementAt(NavigationDirection direction)
        {
            NavigationElement element = null;
            switch (direction)
            {
                case NavigationDirection.Left:
                    element = navigation.Left;
                    break;
                case NavigationDirection.Up:
                    element = navigation.Up;
                    break;
                case NavigationDirection.Right:
                    element = navigation.Right;
                    break;
                case NavigationDirection.Down:
                    element = navigation.Down;
                    break;
                // Any other direction gives null, which sends the navigation up to the scope.
                default:
                    break;
            }

            return element;
        }

        private NavigationInfo ConvertToDigitalDirection(NavigationDirectionV2 direction)
        {
            // Down is the result when no axis matches. Later checks overwrite earlier ones, so for
            // a combined direction the priority is S, then E, then N, then W.
            NavigationDirection nDirection = NavigationDirection.Down;
            if (Utilities.IsMatch(NavigationDirectionV2.WW, direction))
            {
                nDirection = NavigationDirection.Left;
            }

            if (Utilities.IsMatch(NavigationDirectionV2.NN, direction))
            {
                nDirection = NavigationDirection.Up;
            }

            if (Utilities.IsMatch(NavigationDirectionV2.EE, direction))
            {
                nDirection = NavigationDirection.Right;
            }

            if (Utilities.IsMatch(NavigationDirectionV2.SS, direction))
            {
                nDirection = NavigationDirection.Down;
            }
            return new NavigationInfo { Direction = nDirection };
        }
        #endregion

        #region Private methods

        /// <summary>
        /// If the target is inactive, the event is passed on to the target itself, so focus can
        /// skip across a chain of hidden elements. With no neighbour, the event bubbles up to the
        /// enclosing scope.
        /// </summary>
        protected virtual void NavigateTo(NavigationElement element, NavigationInfo navigationInfo)
        {
            if (element != null)
            {
                // Activate an element explicitly instead of calling PerformNavigation,
                // because the non-default element may be erroneously activated
                if (element.IsElementAvailable())
                {
                    if (NavigationController.Instance != null)
                    {
                        NavigationController.Instance.Activate(element);
                    }
                }
                else
                {
                    element.PerformNavigation(navigationInfo);
                }
            }
            else
            {
                // GetScope can fill the scope field lazily, so the scope field is only read after
                // that call.
                if (GetScope() != null)
                {
                    scope.PerformNavigation(navigationInfo);
                }
            }
        }

        protected virtual void NavigateTo(NavigationElement element, NavigationInfoV2 navigationInfoV2)
        {
            if (element != null)
            {
                // Activate an element explicitly instead of calling PerformNavigation,
                // because the non-default element may be erroneously activated
                if (element.IsElementAvailable())
                {
                    if (NavigationController.Instance != null)
                    {
                        NavigationController.Instance.Activate(element);
                    }
                }
                else
                {
                    element.PerformNavigation(navigationInfoV2);
                }
            }
            else
            {
                if (GetScope() != null)
                {
                    scope.PerformNavigation(navigationInfoV2);
                }
            }
        }

        /// <summary>
        /// If element is active in hierarchy.
        /// This should prevent call of PerformNavigation in wrongly 
        /// configured Navigation.
        /// </summary>
        public virtual bool IsElementAvailable()
        {
            bool isAvailable = (true == gameObject.activeInHierarchy);

            return isAvailable;
        }

        /// <summary>
        /// Activates this  element.
        /// </summary>
        public virtual void Activate()
        {
            // Activation can come before Awake has run, for example on inactive objects, so
            // initialization is forced first.
            if (!isInitialized)
            {
                Awake();
            }

            SetFocusObjectsState(true);

            if (scope == null)
            {
                SetScope();
            }
        }

        /// <summary>
        /// Activates only this objects, not scope, should only be used in cases like popup, or sigle non connected scope
        /// </summary>
        public virtual void ActivateOnlySelf()
        {
            if (!isInitialized)
            {
                Awake();
            }

            SetFocusObjectsState(true);
        }

        /// <summary>
        /// Deactivates this element.
        /// </summary>
        public virtual void Deactivate()
        {
            // SetFocusObjectsState also sets isActive, so this assignment is repeated there.
            isActive = false;
            SetFocusObjectsState(false);
        }

        private void SetFocusObjectsState(bool state)
        {
            // isActive is set even when no markers exist or the device is not a TV. A later TV
            // detection relies on it to show the markers.
            isActive = state;
            if (focusObjects == null || focusObjects.Length <=0 || !PlatformRecognition.IsTV)
            {
                return;
            }

            foreach (var focusObject in focusObjects)
            {
                focusObject.SetActive(state);
            }
        }

        #endregion
    }
}
