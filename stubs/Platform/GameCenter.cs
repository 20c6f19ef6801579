// Stand-in for the phone's game services sign-in and score reporting: no phone here; each call is
// logged.
using UnityEngine;

public class GameCenter : MonoBehaviour
{
    public void Init() => Debug.Log("GameCenter: signed in");

    public void ReportScore(int score) => Debug.Log("GameCenter: score " + score + " reported");
}
