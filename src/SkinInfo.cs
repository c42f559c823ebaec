/*
 * Holds one skin's index, price and locked flag as settable values. SkinConfig creates them, and
 * SkinItem flips IsLocked when a skin is bought or redeemed.
 */
using UnityEngine;

public class SkinInfo
{
    public SkinInfo(int index, int price, bool isLock)
    {
        Index = index;
        Price = price;
        IsLocked = isLock;
    }
    private int _index;//皮肤序号
    private int _price;//皮肤价格
    private bool _isLocked;//是否锁定


    public int Index { get => _index; set => _index = value; }
    public int Price { get => _price; set => _price = value; }
    public bool IsLocked { get => _isLocked; set => _isLocked = value; }

}
