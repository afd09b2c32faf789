/*
 * Shows the number field in a child Text. Because the component runs in edit mode, Update keeps
 * the text matched to the number while in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class NumberData : MonoBehaviour
{
	private Text _txt = null;

	public int number;

	protected virtual void Awake()
	{
		_txt = GetComponentInChildren<Text>();
	}

	protected virtual void Start()
	{
		SetText(number.ToString());
	}

	void Update()
	{
		if (Application.isEditor)
		{
			if (_txt == null)
			{
				_txt = GetComponentInChildren<Text>();
			}

			if (number.ToString() != _txt.text)
			{
				SetText(number.ToString());
			}
		}
	}

	public void SetText(string text_)
	{
		_txt.text = text_;
	}
}
