/*
 * Holds one shop entry as public fields that the constructor fills in a single call. Pricing,
 * display and timing values sit next to a GameCharacter reference, and the class has no behaviour
 * beyond that assignment.
 */
using GameCharacterDefine;

public class ShopItemInfo
{
    public int uid;
    public string itemID;
    public int type;
    public int price;
    public string spriteName;
    public int amount;
    public int timer;
    public int index;
    public int grade;
    public int sport;
    public GameCharacter character;

    /// <summary>
    /// Each argument is copied into its matching field without checks, so null strings or a null
    /// character pass straight through.
    /// </summary>
    public ShopItemInfo(int _uid, string _itemID, int _type, int _price, string _spriteName, int _amount, int _timer, int _index, int _grade, int _sport, GameCharacter _character)
    {
        uid = _uid;
        itemID = _itemID;
        type = _type;
        price = _price;
        spriteName = _spriteName;
        amount = _amount;
        timer = _timer;
        index = _index;
        grade = _grade;
        sport = _sport;
        character = _character;
    }
}
