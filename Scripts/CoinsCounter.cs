/*
 * Each frame, shows the global coin count in a Text element. When AdjustCount is set, it shifts
 * the element left as the number gains digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsCounter : MonoBehaviour
{
    private const float adjustConst = -35;
    public Text CoinsCount;
    public bool AdjustCount = false;

    void Start()
    {

    }

    void Update()
    {
        CoinsCount.text = Constants.NumerousConstants.CoinsCounter.ToString();
        if (AdjustCount)
        {
            // Worked values: a count of 42 moves x to -15, 150 moves it to -35 and 1500 moves it
            // to -70. Below 10 the position is left as it is, so it does not move back if the
            // count drops.
            if (Constants.NumerousConstants.CoinsCounter >= 10 && Constants.NumerousConstants.CoinsCounter < 100)
            {
                this.transform.localPosition = new Vector3(-15, this.transform.localPosition.y, this.transform.localPosition.z);
            }

            if (Constants.NumerousConstants.CoinsCounter >= 100 && Constants.NumerousConstants.CoinsCounter < 1000)
            {
                this.transform.localPosition = new Vector3(adjustConst, this.transform.localPosition.y, this.transform.localPosition.z);
            }
            else if(Constants.NumerousConstants.CoinsCounter >= 1000)
            {
                this.transform.localPosition = new Vector3(-70, this.transform.localPosition.y, this.transform.localPosition.z);
            }
        }
    }
}
