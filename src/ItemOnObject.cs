/*
 * Shows an item on a UI object, refreshing the first child's Image, the second child's Text and
 * the sibling ConsumeItem's item every 0.1 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ItemOnObject : MonoBehaviour
{
    public Item item;
    Text text;
    Image image;
    WaitForSeconds coroutingWait = new WaitForSeconds(0.1f);
    ConsumeItem consumeItem;

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            yield return coroutingWait;
            text.text = item.itemValue.ToString();
            image.sprite = item.itemIcon;
            consumeItem.item = item;

        }
    }

    void Start()
    {
        image = this.transform.GetChild(0).GetComponent<Image>();
        // Set at once because the coroutine's first refresh comes only after its initial 0.1
        // second wait.
        this.transform.GetChild(0).GetComponent<Image>().sprite = item.itemIcon;
        text = this.transform.GetChild(1).GetComponent<Text>();
        consumeItem = this.GetComponent<ConsumeItem>();
        this.StartCoroutine("UpdateCoroutine");

    }
}
