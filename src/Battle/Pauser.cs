/*
 * Game-wide pause over every Pauser that has run Start. Static Pause calls OnPause on each one,
 * which disables the enabled Behaviours under it (except Image, Camera, AudioListener, iTween and
 * iTweenPath), pauses child particle systems after recording whether each was emitting, and pauses
 * iTween. Resume re-enables and restores them. The static pausedObjs list is cleared at the start
 * of Pause and the end of Resume. Within one pause it stops a transform claimed by one Pauser from
 * being captured again by another. The per-instance arrays record what this instance paused and
 * also mark it as paused.
 */
using Battle;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    public class Pauser : MonoBehaviour
    {
        Behaviour[] pauseBehavs;
        ParticleSystem[] pauseParticles;
        bool[] isEmitting;

        private static List<Pauser> targets = new List<Pauser>();
        private static List<Transform> pausedObjs = new List<Transform>();

        protected virtual void Start()
        {
            targets.Add(this);
        }
        /// <summary>
        /// Removing the instance from targets stops static Pause and Resume from calling into it
        /// after destruction.
        /// </summary>
        protected virtual void OnDestory()
        {
            targets.Remove(this);
        }
        // Unity calls OnDestroy; it runs the teardown above and its overrides.
        private void OnDestroy()
        {
            OnDestory();
        }

        protected virtual void OnPause()
        {
            // Returns early when a paused set is already held, so a second Pause before Resume
            // keeps the first record. Comparing this to null catches a destroyed instance still
            // listed.
            if (this == null ||
                pauseBehavs != null ||
                pauseParticles != null) return;


            // Behavior
            pauseBehavs = Array.FindAll(GetComponentsInChildren<Behaviour>(), obj =>
            {
                if (obj == null) return false;
                // Skips behaviours whose transform was claimed earlier in this pause. Behaviour
                // transforms are only claimed after the particle pass, so several behaviours on
                // one transform all pass here.
                if (pausedObjs.Contains(obj.transform)) return false;

                if (obj is Image) return false;
                if (obj is Camera) return false;

                if (obj is AudioListener) return false;

                if (obj is iTween) return false;

                if (obj is iTweenPath) return false;

                if (obj == null) return false;
                return obj.enabled == true;
            });
            foreach (var b in pauseBehavs)
            {
                b.enabled = false;
            }

            // Particle
            pauseParticles = Array.FindAll(GetComponentsInChildren<ParticleSystem>(), obj =>
            {
                if (pausedObjs.Contains(obj.transform)) return false;
                // Particles claim their transform at once, so when Pausers are nested, the one
                // that registered first in targets keeps it.
                pausedObjs.Add(obj.transform);
                return true;
            }
            );
            foreach (var b in pauseBehavs)
            {
                if (!pausedObjs.Contains(b.transform))
                {
                    pausedObjs.Add(b.transform);
                }
            }
            // isEmitting is index-parallel to pauseParticles.
            isEmitting = new bool[pauseParticles.Length];
            var i = 0;

            foreach (var p in pauseParticles)
            {
                isEmitting[i++] = p.isEmitting;
                // Pause(false) affects only this system; its children were collected separately.
                p.Pause(false);
            }


            iTween.Pause();
        }
        protected virtual void OnResume()
        {
            if (pauseBehavs == null &&
                pauseParticles == null) return;

            // Behavior
            foreach (var b in pauseBehavs)
            {
                if (b == null) continue;
                b.enabled = true;
            }

            // Particle
            var i = 0;
            foreach (var p in pauseParticles)
            {
                // The index still advances for a destroyed system, keeping isEmitting aligned with
                // pauseParticles.
                if (p == null) { i++; continue; }

                if (isEmitting[i++])
                {
                    p.Play(false);
                }
                else
                {
                    // A system that was not emitting is resumed and then stopped. Stop's default
                    // ends emission while existing particles play out.
                    p.Play(false);
                    p.Stop(false);
                }
            }

            iTween.Resume();
            // Clearing both arrays lets the next OnPause run again.
            pauseBehavs = null;
            pauseParticles = null;
        }

        public static void Pause()
        {
            pausedObjs.Clear();
            // Pausers are visited in the order their Start ran, which decides who claims shared
            // transforms.
            foreach (var p in targets)
            {
                p.OnPause();
            }
        }

        public static void Resume()
        {
            foreach (var p in targets)
            {
                p.OnResume();
            }
            pausedObjs.Clear();
        }

        /// <summary>
        /// Builds the path by prepending parent names, e.g. "Root/Child/Self" for Self under Child
        /// under Root.
        /// </summary>
        string GetHierarchyPath(Transform self)
        {
            string path = self.gameObject.name;
            for (Transform parent = self.parent; parent != null; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            return path;
        }
    }
}
