using System;
using UnityEngine;

/// <summary>
/// A text mesh whose text is set in code; listeners learn its size when it starts and whenever it
/// changes with the text.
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

	private void Start()
	{
		Text = Text;
	}

	public Vector3 BoundsSize
	{
		get
		{
			return renderer.bounds.size;
		}
	}
}
