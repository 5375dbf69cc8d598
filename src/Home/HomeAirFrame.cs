/*
 * Lets the player spin a displayed model around its vertical axis by dragging and toggle its form
 * by tapping. Drag rotates by the horizontal pointer change since the previous call. Tap plays the
 * forward or reverse form animation on every child Animator unless a drag happened since the last
 * tap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Common;

namespace Home
{
    public class HomeAirFrame : MonoBehaviour
    {
        public bool TranceType = true;//true : ganma  false : raid

        bool DragFlag;

        Vector3 baseMousePos;

        /// <summary>
        /// Chooses the animation state from TranceType, flips TranceType, and then turns the
        /// observation camera's auto-rotation on in either case.
        /// </summary>
        public void Transe()
        {

            SoundManager.Instance.PlaySE((int)GeneralDefine.SE_Number.SE_ID_Transform);
            Animator[] animators = GetComponentsInChildren<Animator>();
            if (TranceType == false)
            {
                foreach (Animator animator in animators)
                {
                    animator.Play("TranseReverse");
                }
                TranceType = true;
            }
            else
            {
                foreach (Animator animator in animators)
                {
                    animator.Play("Transe");
                }
                TranceType = false;
            }

            ObservationCamera.isAutoRotate = true;
        }

        public void DragBegin()
        {
            baseMousePos = Input.mousePosition;
        }

        /// <summary>
        /// Rotation is -0.1 degrees of yaw per horizontal pixel, so moving 50 pixels right turns
        /// the model 5 degrees the other way. Rebasing on each call keeps the rotation incremental.
        /// </summary>
        public void Drag()
        {

            Vector3 tmpMousePos = Input.mousePosition;
            Vector3 outputVector = tmpMousePos - baseMousePos;
            float rotateValue = outputVector.x * -0.1f;

            this.transform.eulerAngles += new Vector3(0, rotateValue, 0);

            baseMousePos = tmpMousePos;

            DragFlag = true;
        }

        public void Tap()
        {
            // A tap that ends a drag is consumed to clear the flag, so releasing after a spin does
            // not also change form.
            if (DragFlag == true)
            {
                DragFlag = false;
                return;
            }
            Transe();
        }


    }
 }
