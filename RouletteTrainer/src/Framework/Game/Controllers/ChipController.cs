/*
 * Shows a chip's quantity on its label only when above one, and hands the chip back to the shared
 * object pool when it is removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChipController : MonoBehaviour
{
    [SerializeField]
    private Text _txtQuantity;

    private int _quantity;
    public int Quantity
    {
        get { return _quantity; }
        set 
        { 
            _quantity = value;
            // Quantities of 0 or 1 leave the label blank, so a single chip shows no number.
            if (value > 1)
            {
                _txtQuantity.text = value.ToString();
            }
            else
            {
                _txtQuantity.text = string.Empty;
            }
        }
    }

    public void Setup(int quantity_)
    {
        Quantity = quantity_;
    }

    public void Remove()
    {
        ObjectPoolManager poolManager = GameController.Instance.ObjectPoolManager;
        poolManager.DestroyObjectByID ((int)PrefabKey.CHIP, gameObject);
    }
}
