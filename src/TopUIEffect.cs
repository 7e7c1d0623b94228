/*
 * Sends a stream of gem objects flying from one world position to another. PlayGemEffect starts a
 * coroutine that spawns one gem from ReuseableObjectManager every 0.1 seconds, each moving along a
 * random curve over 0.8 seconds. For example, amount 5 spawns gems at 0, 0.1, 0.2, 0.3 and 0.4
 * seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CalviNor;

public class TopUIEffect : SceneInstance<TopUIEffect>
{
    private void Awake()
    {
        instance = this;
    }

    public void PlayGemEffect(int amount, Vector3 fromPosition, Vector3 toPosition)
    {
        StartCoroutine(GemEffect(amount, fromPosition, toPosition));
    }

    IEnumerator GemEffect(int amount, Vector3 fromPosition, Vector3 toPosition)
    {
        for(int i = 0; i < amount; i++)
        {
            GameObject go = ReuseableObjectManager.Instantiate("Prefab/Effect/Gem", Vector3.zero, Quaternion.identity);
            // Parented under this object with unit scale, then placed at the start position in
            // world space.
            go.transform.SetParent(transform);
            go.transform.localScale = Vector3.one;
            go.transform.position = fromPosition;

            go.GetComponent<PointToPointAnimator>().Play(fromPosition, toPosition, 0.8f, PointToPointAnimator.PathType.RandomCurve);

            yield return new WaitForSeconds(0.1f);
        }
    }
}
