/*
 * A grid cell shows one of three element kinds through a sprite and animates itself onto and off
 * the screen. Awake calls Initialize with the sprite hidden. MoveElementIn later waits, calls
 * Initialize again with the sprite shown, then drops the cell into its resting spot from 720 units
 * above. RemoveElement makes the cell fall away. Outside code paints the cell through SetColor,
 * and m_color is shared by Initialize, SetColor and the ElementColor getter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Awake run in the editor too, so the sprite setup also shows in the scene
/// view.
/// </summary>
[ExecuteInEditMode]
public class CamHackGridElement : MonoBehaviour
{
	public CamHackElementType ElementType
	{
		get
		{
			return m_type;
		}
	}

	public Color32 ElementColor
	{
		get
		{
			return m_color;
		}
	}

	private void Awake()
	{
		this.Initialize(false);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Returns early when no sprite is assigned. Empty resets the color to white, Source keeps its
	/// serialized color, and Blocker stays hidden whatever showSprite says.
	/// </summary>
	private void Initialize(bool showSprite)
	{
		if (m_sprite == null)
		{
			return;
		}
		switch (this.m_type)
		{
		case CamHackElementType.Empty:
			this.m_sprite.spriteName = "Empty";
			this.m_color = Color.white;
			this.m_sprite.enabled = showSprite;
			break;
		case CamHackElementType.Source:
			this.m_sprite.spriteName = "Source";
			this.m_sprite.enabled = showSprite;
			break;
		case CamHackElementType.Blocker:
			this.m_sprite.spriteName = "Empty";
			this.m_sprite.enabled = false;
			break;
		}
		this.m_sprite.color = this.m_color;
	}

	public void SetColor(Color32 inputColor)
	{
		// White means uncolored, so the sprite falls back to the empty image; any other color uses
		// the colored image.
		if (inputColor == Color.white)
		{
			this.m_sprite.spriteName = "Empty";
		}
		else
		{
			this.m_sprite.spriteName = "Color";
		}
		this.m_color = inputColor;
		if (m_sprite.color != this.m_color)
		{
			this.m_sprite.color = inputColor;
		}
	}

	public void MoveElementIn(float delay)
	{
		StartCoroutine(MoveIn(delay));
	}

	private IEnumerator MoveIn(float delay)
	{
		m_targetPosition = this.gameObject.transform.position;
		// The target is the position at the moment of the call, and the cell starts 720 units
		// above it.
		Vector3 startPosition = this.m_targetPosition + new Vector3(0f, 720f, 0f);
		yield return new WaitForSeconds(delay);

		this.Initialize(true);

		float duration = 1f;
		float timer = 0f;
		while (timer != duration)
		{
			timer += Time.deltaTime;
			if (timer > duration)
			{
				timer = duration;
			}

			// Cubic easing: halfway through (0.5) the cell has covered 0.125 of the distance, so
			// it starts slow and speeds into place.
			this.gameObject.transform.position = Vector3.Lerp(startPosition, this.m_targetPosition, Mathf.Pow(timer / duration, 3f));

			yield return null;
		}

	}

	public void RemoveElement()
	{
		StartCoroutine(MoveOut());
	}

	private IEnumerator MoveOut()
	{
		// A random delay of 0 to 1 second staggers cells that are removed together.
		yield return new WaitForSeconds(UnityEngine.Random.value * 1f);

		float baseSpeed = 200f;
		float randomSpeed = UnityEngine.Random.value * 50f;
		float duration = 2f;
		float timer = 0f;
		while (timer != duration)
		{
			timer += Time.deltaTime;
			if (timer > duration)
			{
				timer = duration;
			}

			Vector3 posi = this.gameObject.transform.position;
			// The offset grows with elapsed time, so the fall speeds up; at speed 220 and timer 1
			// the cell drops 220 units in that frame.
			posi.y -= timer * (baseSpeed + randomSpeed);
			this.gameObject.transform.position = posi;

			yield return null;
		}

	}

	[SerializeField]
	private CamHackElementType m_type;
	[SerializeField]
	private UISprite m_sprite;
	[SerializeField]
	private Color m_color;

	private Vector3 m_targetPosition;
}
