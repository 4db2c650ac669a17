/*
 * Counts the left and right scores and shows them in one text label.
 */
using TMPro;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public int leftScore = 0;
    public int rightScore = 0;
    

    public TextMeshProUGUI scoreText; // Inspectorden sürükle

    public void AddScore(bool leftPlayer)
    {
        if(leftPlayer)
        {
            leftScore = leftScore +1; 
        }
        else
        {
            rightScore = rightScore +1; 
        }

        // For example, with a left score of 2 and a right score of 3, the label reads "2 : 3".
        scoreText.text = leftScore + " : " + rightScore;
    }

    
}
