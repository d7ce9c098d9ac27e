/*
 * Swaps a placeholder in a UI Text for the application's product name when the component wakes or
 * is re-enabled, or when Force is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextReplacer : MonoBehaviour
{
	[SerializeField]
	private Text target;

	[SerializeField]
	private string parameter;

	private void Awake()
	{
		// Replace changes every occurrence; a null or empty parameter makes string.Replace throw.
		target.text = target.text.Replace(parameter, Application.productName);
	}

	void OnEnable()
	{
		// Awake and OnEnable both run on first activation. The second pass changes nothing unless
		// the placeholder remains in the text.
		Awake();
	}

	internal void Force()
	{
		Awake();
	}
}
