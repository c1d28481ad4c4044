/*
 * Tints a child arrow sprite by whether the mobile object with OwnerId is hostile, rechecking
 * every frame, and shows that object's display name as a tooltip while hovered.
 */
using UnityEngine;

public class TrackingArrow : MonoBehaviour
    {
        public ulong OwnerId;
        public Color FriendlyColor;
        public Color EnemyColor;
        private UISprite ArrowSprite;

        /// <summary>
        /// Looked up again on every access, so it is null whenever no object with OwnerId is found.
        /// </summary>
        private MobileInstance MobileObject
        {
            get
            {
                return ClientObjectManager.Instance.GetMobileObjectById(OwnerId);
            }
        }

        public void OnMouseOver(GameObject go)
        {
            MobileInstance mobileObject = MobileObject;
            if (mobileObject != null)
            {
                Tooltip.ShowText(mobileObject.DisplayName, "", null);
            }
        }

        public void OnMouseOut(GameObject go)
        {
            // Passing nulls clears the tooltip that OnMouseOver shows.
            Tooltip.ShowText(null, null, null);
        }

        void Start()
        {
            // Only the first UISprite found under this transform gets recolored.
            ArrowSprite = this.transform.GetComponentInChildren<UISprite>();
            UpdateArrowColor();
        }

        void Update()
        {
            UpdateArrowColor();
        }

        private bool IsInited = false;
        private bool IsEnemy = false;

        private void UpdateArrowColor()
        {

            MobileInstance mobileObject = MobileObject;
            if (ArrowSprite != null && mobileObject != null)
            {
                // Skips the color write while hostility is unchanged; IsInited forces the first
                // assignment even though IsEnemy starts false.
                if (IsInited && IsEnemy == mobileObject.IsHostile)
                {
                    return;
                }
                IsInited = true;
                IsEnemy = mobileObject.IsHostile;
                if (IsEnemy)
                {
                    ArrowSprite.color = EnemyColor;
                }
                else
                {
                    ArrowSprite.color = FriendlyColor;
                }
            }
        }
    }
