using UnityEngine;

namespace MenuNavigation
{
    /// <summary>
    /// Scope that is designed to be used as root scope in popups.
    /// </summary>
    public class PopupScope : Scope
    {
        #region Variables

        [Header("Popup Scope")]
        [SerializeField]
        private Scope scopeToGetFocusBackOnDisable;

        #endregion

        #region MonoBehaviour callbacks

        /// <summary>
        /// Runs after base.Awake so the popup always sets these flags, whatever was set in the
        /// Inspector.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            activateAlwaysDefaultElement = true;
            blockScopesHierarchy = true;
            isDefault = true;
        }

        /// <summary>
        /// Gives focus back to the configured scope when the popup closes. The base OnDisable is
        /// not called.
        /// </summary>
        protected override void OnDisable()
        {
            if (scopeToGetFocusBackOnDisable != null)
            {
                scopeToGetFocusBackOnDisable.GetFocusBack();
            }
        }
        #endregion

        #region Private methods

        // The method should not do anything in the popup scope.
        protected override void NavigateTo(NavigationElement element, NavigationInfo navigationInfo)
        {
        }

        #endregion
    }
}
