using UnityEngine;


/// <summary>
/// Shows how an attribute changes, as an arrow plus the size of the change, and can place itself
/// just to the right of a label.
/// </summary>
public class CSUIAttributeChangeItem : MonoBehaviour
{
    public UISprite m_Arrow;
    public UILabel m_Value;
    private float m_TextDelta = 15f;

    public void SetValue(int beforeValue, int afterValue, UILabel lefttext = null)
    {
        // Example: 10 before and 7 after give -3, shown as a blue arrow with "3". An unchanged
        // value hides the whole object.
        int attributeChange = afterValue - beforeValue;
        if(attributeChange > 0)
        {
            this.gameObject.SetActive(true);
            CSCommonFunctionScript.SetSprite(m_Arrow, "arrow-red");
            m_Value.color = Color.red;
            m_Value.text = "" + attributeChange;
        }
        else if(attributeChange < 0)
        {
            this.gameObject.SetActive(true);
            CSCommonFunctionScript.SetSprite(m_Arrow, "arrow-blue");
            m_Value.color = Color.blue;
            m_Value.text = "" + (-attributeChange);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
        // The object is placed 15 units to the right of the label's printed text, and this happens
        // even when the object was just hidden.
        if (lefttext != null)
            this.transform.localPosition = new Vector3(lefttext.transform.localPosition.x + lefttext.printedSize.x + m_TextDelta, this.transform.localPosition.y, this.transform.localPosition.z); 
    }
}
