// Stands in for the LeanTween tween library: move() slides an object's local position to a target
// over a time, driven each frame by a hidden runner object.
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
    private class Tween
    {
        public Transform target;
        public Vector3 from;
        public Vector3 to;
        public float time;
        public float passed;
    }

    private static LeanTween runner;
    private readonly List<Tween> tweens = new List<Tween>();

    /// <summary>
    /// This stub's move returns nothing and moves the transform linearly; LeanTween's move returns
    /// an LTDescr that can be chained to set easing or callbacks.
    /// </summary>
    public static void move(RectTransform target, Vector3 to, float time)
    {
        if (runner == null)
        {
            runner = new GameObject("LeanTween").AddComponent<LeanTween>();
            DontDestroyOnLoad(runner.gameObject);
        }
        Debug.Log("LeanTween: move " + target.name + " to " + to + " in " + time + "s");
        runner.tweens.Add(new Tween { target = target, from = target.localPosition, to = to, time = time });
    }

    void Update()
    {
        foreach (Tween tween in tweens.ToArray())
        {
            tween.passed += Time.deltaTime;
            float progress = tween.time > 0f ? Mathf.Clamp01(tween.passed / tween.time) : 1f;
            if (tween.target != null)
            {
                tween.target.localPosition = Vector3.Lerp(tween.from, tween.to, progress);
            }
            if (tween.target == null || progress >= 1f)
            {
                tweens.Remove(tween);
            }
        }
    }
}
