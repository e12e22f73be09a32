/*
 * Sets the renderer's _blurSizeXY shader value to value × 2, e.g. 0.5 gives 1.
 */
using UnityEngine;

public class BlurController : MonoBehaviour
{
    private float m_maxBlurValue = 0.2f;

    public void SetBlurValue( float value )
    {
        transform.renderer.material.SetFloat( "_blurSizeXY", 10.0f * value * m_maxBlurValue );
    }
}
