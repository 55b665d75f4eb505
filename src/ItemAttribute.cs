/*
 * Pairs an attribute name with an integer value in a form Unity can serialize.
 */
using UnityEngine;

[System.Serializable]
public class ItemAttribute
{
    public string attributeName;
    public int attributeValue;
    public ItemAttribute(string attributeName, int attributeValue)
    {
        this.attributeName = attributeName;
        this.attributeValue = attributeValue;
        this.attributeCnt = 0;
    }

    public ItemAttribute()
    {

    }
    /// <summary>
    /// An auto-property, so Unity's serializer skips it; both constructors leave it at zero.
    /// </summary>
    public int attributeCnt { get; set; }
}
