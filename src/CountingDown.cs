using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the 3-2-1 countdown before a continued run, one number every GetOneNumberTimeSpan
/// seconds, then clears the text.
/// </summary>
public class CountingDown : MonoBehaviour
{
    [SerializeField] private Text numberText;
    [SerializeField] private float oneNumberTimeSpan = 1f;

    public void Run()
    {
        StartCoroutine(Count());
    }

    public float GetOneNumberTimeSpan()
    {
        return oneNumberTimeSpan;
    }

    private IEnumerator Count()
    {
        for (int number = 3; number > 0; number--)
        {
            numberText.text = number.ToString();
            yield return new WaitForSeconds(oneNumberTimeSpan);
        }
        numberText.text = "";
    }
}
