using UnityEngine;

namespace MenuNavigation
{
    /// <summary>
    /// A group of navigation elements. Entering it focuses its last focused element (or its default
    /// one); navigation its elements cannot resolve bubbles up to it and on to its neighbours.
    /// </summary>
    public class Scope : NavigationElement
    {
        [Header("Scope")]
        [SerializeField]
        protected bool activateAlwaysDefaultElement;

        // A blocking scope keeps the focus inside: bubbled navigation stops here.
        [SerializeField]
        protected bool blockScopesHierarchy;

        private NavigationElement lastElement;

        protected override void OnEnable()
        {
            base.OnEnable();
            // A scope marked default with no scope above it (every popup, or a main menu) takes the
            // focus when it is shown.
            if (isDefault && GetScope() == null && NavigationController.Instance != null)
            {
                NavigationController.Instance.Activate(this);
            }
        }

        protected virtual void OnDisable()
        {
            // A scope shown again starts from its default element.
            lastElement = null;
        }

        public override void PerformNavigation(NavigationInfo navigationInfo)
        {
            if (!blockScopesHierarchy)
            {
                base.PerformNavigation(navigationInfo);
            }
        }

        public override void PerformNavigation(NavigationInfoV2 navigationInfoV2)
        {
            if (!blockScopesHierarchy)
            {
                base.PerformNavigation(navigationInfoV2);
            }
        }

        /// <summary>
        /// Hands the focus on to the element to focus inside this scope.
        /// </summary>
        public override void Activate()
        {
            base.Activate();

            NavigationElement element = GetElementToFocus();
            if (element != null && NavigationController.Instance != null)
            {
                NavigationController.Instance.Activate(element);
            }
        }

        /// <summary>
        /// Focuses this scope's last or default element again, e.g. when a popup closes.
        /// </summary>
        public void GetFocusBack()
        {
            if (NavigationController.Instance != null)
            {
                NavigationController.Instance.Activate(this);
            }
        }

        /// <summary>
        /// Records the element focused inside this scope, and this scope in the scopes above it.
        /// A blocking scope (a popup) is a boundary: the scopes above never remember it.
        /// </summary>
        public void SetLastElement(NavigationElement element)
        {
            Scope elementScope = element as Scope;
            if (elementScope != null && elementScope.blockScopesHierarchy)
            {
                return;
            }

            lastElement = element;
            if (GetScope() != null)
            {
                scope.SetLastElement(this);
            }
        }

        private NavigationElement GetElementToFocus()
        {
            if (!activateAlwaysDefaultElement && lastElement != null && lastElement.IsElementAvailable())
            {
                return lastElement;
            }

            foreach (NavigationElement element in GetComponentsInChildren<NavigationElement>())
            {
                if (element != this && element.isDefault && element.GetScope() == this)
                {
                    return element;
                }
            }
            return null;
        }
    }
}
