/*
 * Renders one ranking row: a shortened position with the name in the position text, the score in
 * its own text, and one colour for every child Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingEntryItem : MonoBehaviour
{
    [SerializeField]
    private Text positionText;

    [SerializeField]
    private Text nickText;

    [SerializeField]
    private Text scoreText;

    public void SetValues(int position, string displayName, int score, Color color)
    {
        // nickText is not filled here; the name sits inside a rich-text size tag in positionText.
        positionText.text = string.Format("{0}. <size=85>{1}</size>", FormatPosition(position), displayName);
        scoreText.text = score.ToString();

        foreach (Text text in GetComponentsInChildren<Text>())
        {
            text.color = color;
        }
    }

    public void Clear()
    {
        positionText.text = string.Empty;
        nickText.text = string.Empty;
        scoreText.text = string.Empty;
    }

    /// <summary>
    /// Truncates: 1500 gives "1K+", 2300000 gives "2M+".
    /// </summary>
    private string FormatPosition(int position)
    {
        if (position < 1000)
        {
            return position.ToString();
        }

        if (position < 1000000)
        {
            return (position / 1000).ToString() + "K+";
        }

        return (position / 1000000).ToString() + "M+";
    }
}
