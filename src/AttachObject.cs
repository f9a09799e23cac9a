/*
 * Awake builds one card for the chosen object type. It loads that type's prefab, attaches it as a
 * child of this GameObject and sets it up with no data, then schedules the removal of this
 * component.
 */
using UnityEngine;

public class AttachObject : MonoBehaviour
{
    public enum ObjectType
    {
        Character,
        Monster,
        Item,
    };

    public ObjectType _objectType;

    void Awake()
    {
        GameObject objectOrigin = null;
        // An _objectType outside the three cases loads nothing, but the component still removes
        // itself.
        if (_objectType == ObjectType.Character)
        {
            objectOrigin = ResManager.GetObject("Prefab/Object/", "Prefab_CharacterCard");
            GameObject target = NGUITools.AddChild(this.gameObject, objectOrigin);

            CharacterCard card = target.GetComponent<CharacterCard>();
            card.setCard(null, BaseCard.CardType.Character_Normal);
        }
        else if (_objectType == ObjectType.Monster)
        {
            objectOrigin = ResManager.GetObject("Prefab/Object/", "Prefab_MonsterCard");
            GameObject target = NGUITools.AddChild(this.gameObject, objectOrigin);

            MonsterCard card = target.GetComponent<MonsterCard>();
            card.setCard(null, BaseCard.CardType.Monster_Normal);
        }
        else if (_objectType == ObjectType.Item)
        {
            objectOrigin = ResManager.GetObject("Prefab/Object/", "Prefab_ItemCard");
            GameObject target = NGUITools.AddChild(this.gameObject, objectOrigin);

            ItemCard card = target.GetComponent<ItemCard>();
            card.setCard(null, BaseCard.CardType.Item_Normal);
        }

        // A delay of 0 defers the call rather than running it now. Destroy(this) removes only this
        // component, so the card child stays.
        Invoke("SelfDestroy", 0);
    }

    void SelfDestroy()
    {
        Destroy(this);
    }
}
