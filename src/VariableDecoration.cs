/*
 * Randomly picks which child objects of a decoration are shown, based on ChildrenMode. Children
 * that are switched on may get a random hue shift. Nested VariableDecoration children are then
 * handled the same way, so whole trees are randomised from one GenerateChildren call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class VariableDecoration : MonoBehaviour
{
    public DecorationChildrenMode ChildrenMode = DecorationChildrenMode.Some;

    public void GenerateChildren()
    {
        List<Transform> children = this.transform.Cast<Transform>().ToList();

        switch (this.ChildrenMode)
        {
            case DecorationChildrenMode.All:

                foreach (Transform child in children)
                {
                    this.ToggleChildren(child, true);
                }

                break;

            case DecorationChildrenMode.One:

                foreach (Transform child in children)
                {
                    this.ToggleChildren(child, false);
                }

                // Every child is switched off first so exactly one stays active; the integer
                // Random.Range excludes its upper bound, so the index stays inside the list.
                this.ToggleChildren(children[UnityEngine.Random.Range(0, children.Count)], true);

                break;

            case DecorationChildrenMode.Some:

                // A child without a Decoration keeps its current state. Otherwise it is shown when
                // the roll is at most Probability; for example, Probability 0.3 and a roll of 0.25
                // make it active.
                foreach (Transform child in children)
                {
                    Decoration childInfo = child.GetComponent<Decoration>();

                    if (childInfo == null)
                        continue;

                    this.ToggleChildren(child, UnityEngine.Random.Range(0.0f, 1.0f) <= childInfo.Probability);
                }

                break;

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Only a child that is switched on is recoloured or recursed into; a hidden child keeps its
    /// material and its own children unchanged.
    /// </summary>
    public void ToggleChildren(Transform child, bool state)
    {
        child.gameObject.SetActive(state);

        if (state)
        {
            Decoration childInfo = child.GetComponent<Decoration>();
            HueShaderVaration shaderVariation = child.GetComponent<HueShaderVaration>();

            if (shaderVariation != null && UnityEngine.Random.Range(0.0f, 1.0f) <= childInfo.ColorShiftProbability && child.renderer != null)
            {
                // Copying the shared material means the hue shift changes only this renderer and
                // not other objects using the original material.
                Material mat = new Material(child.renderer.sharedMaterial);
                mat.SetFloat("_Shift", UnityEngine.Random.Range(-0.6f, 0.6f));
                child.renderer.sharedMaterial = mat;
            }

            VariableDecoration childDecoration = child.GetComponent<VariableDecoration>();

            if (childDecoration != null)
            {
                // Recursing here means nested decorations are randomised only when their parent
                // child is active.
                childDecoration.GenerateChildren();
            }
        }
    }
}
