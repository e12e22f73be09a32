// Stand-in for NGUI's SpringPanel: moves its object's local position towards target each frame, then stops.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null)
        {
            sp = go.AddComponent<SpringPanel>();
        }
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    private void Update()
    {
        Transform t = transform;
        // Only the position moves here; NGUI's SpringPanel also shifts its panel's clip offset.
        t.localPosition = Vector3.Lerp(t.localPosition, target, Mathf.Min(1f, strength * Time.deltaTime));
        if (Vector3.Distance(t.localPosition, target) < 0.01f)
        {
            t.localPosition = target;
            enabled = false;
        }
    }
}
