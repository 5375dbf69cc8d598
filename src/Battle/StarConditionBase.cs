/*
 * Base for one star condition: Init stores the star slot and clears IsAccomplished, and subclasses
 * set it in CheckCondition.
 */
using UnityEngine;

namespace Battle
{
    public abstract class StarConditionBase : Pauser
    {
        protected int starID;
        public bool IsAccomplished { get; protected set; }

        public void Init(int starID)
        {
            this.starID = starID;
            this.IsAccomplished = false;
        }

        public abstract void CheckCondition(bool isGameCleared);
    }
}
