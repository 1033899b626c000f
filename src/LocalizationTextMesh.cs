using System;
using UnityEngine;

/// <summary>
/// A text mesh whose text is set in code; listeners learn when its size changes with the text.
/// </summary>
[RequireComponent(typeof(TextMesh))]
public class LocalizationTextMesh : MonoBehaviour
{
	public event Action EventTextSizeUpdated;

	public string Text
	{
		get
		{
			return GetComponent<TextMesh>().text;
		}
		set
		{
			GetComponent<TextMesh>().text = value;
			if (EventTextSizeUpdated != null)
			{
				EventTextSizeUpdated();
			}
		}
	}

	public Vector3 BoundsSize
	{
		get
		{
			return renderer.bounds.size;
		}
	}
}
