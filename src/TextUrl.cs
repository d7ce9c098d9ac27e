/*
 * Opens the text of a Text component on this GameObject as a URL when it is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TextUrl : MonoBehaviour, IPointerClickHandler
{
	private Text label;

	private void Awake()
	{
		label = GetComponent<Text>();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// Without a Text on this GameObject the click does nothing.
		if (null != label)
		{
			Application.OpenURL(label.text);
		}
	}
}
