/*
 * Holds four permission flags for the robot, each starting true, whose setters take effect only
 * while CanOverride is true.
 */
using UnityEngine;

namespace Battle {
    public class RoboState {
        /// <summary>
        /// Setting this to false freezes the flags: with CanMove true, assigning false leaves it
        /// true until CanOverride is set back to true.
        /// </summary>
        public bool CanOverride = true;

        private bool canMove = true;
        private bool canDash = true;
        private bool canAttack = true;
        private bool canFireDeathblow = true;

        public bool CanMove {
            get { return canMove; }
            set {
                if (CanOverride) {
                    this.canMove = value;
                }
            }
        }
        public bool CanDash {
            get { return canDash; }
            set {
                if (CanOverride) {
                    this.canDash = value;
                }
            }
        }
        public bool CanAttack {
            get { return canAttack; }
            set {
                if (CanOverride) {
                    this.canAttack = value;
                }
            }
        }
        public bool CanFireDeathblow {
            get { return canFireDeathblow; }
            set {
                if (CanOverride) {
                    this.canFireDeathblow = value;
                }
            }
        }

        /// <summary>
        /// Works through the setters, so it also does nothing while CanOverride is false.
        /// </summary>
        public void SetAllValues(bool value) {
            this.CanMove = value;
            this.CanDash = value;
            this.CanAttack = value;
            this.CanFireDeathblow = value;
        }
    }
}
