/*
 * Shows an integer on a Text and can count it up toward a higher target instead of jumping.
 * _lastScore is the value on screen and _targetScore the end value; hide and non-animated calls
 * snap the two together. showScore does nothing while the object is inactive, not even storing the
 * target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScoreRolling : MonoBehaviour
{
    public Text scoreTxt;

    int _lastScore;
    int _targetScore;
    Coroutine _curRoutine;

    public int targetScore
    {
        get
        {
            return _targetScore;
        }
    }

    int _gapScore = 5;

    WaitForSeconds gap = new WaitForSeconds(0.05f);

    public void showScore(int score, bool isAni, int gapScore = 5)
    {
        if (!gameObject.activeSelf)
            return;

        _targetScore = score;
        _gapScore = gapScore;

        if (isAni && gameObject.activeSelf && score > _lastScore)
        {
            // A new animated target while a roll is already running only moves the target, and the
            // running roll keeps its step and delay. An equal or lower target is shown at once.
            if (_curRoutine == null)
            {
                // The per-step delay shrinks as the gap grows, e.g. 100 to 150 waits 0.05 / 50 =
                // 0.001 seconds per step.
                gap = new WaitForSeconds(0.05f / (_targetScore - _lastScore));
                _curRoutine = StartCoroutine(scoreAnimation());
            }
        }
        else
        {
            if (_curRoutine != null)
                StopCoroutine(_curRoutine);

            _curRoutine = null;
            scoreTxt.text = score.ToString();
            _lastScore = score;
        }
    }

    public void addScore(int addition, bool isAni, int gapScore = 5)
    {
        showScore(_targetScore + addition, isAni, gapScore);
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        if (_curRoutine != null)
            StopCoroutine(_curRoutine);

        _curRoutine = null;
        scoreTxt.text = _targetScore.ToString();
        _lastScore = _targetScore;
        gameObject.SetActive(false);
    }

    IEnumerator scoreAnimation()
    {
        while (_lastScore < _targetScore)
        {
            yield return gap;
            // The last step is clamped, so 100 to 123 with step 10 shows 110, 120, 123.
            _lastScore += _gapScore;

            if (_lastScore >= _targetScore)
            {
                _lastScore = _targetScore;
                scoreTxt.text = _lastScore.ToString();
                break;
            }

            scoreTxt.text = _lastScore.ToString();
        }

        // Clearing the handle lets the next animated call start a fresh roll.
        _curRoutine = null;
    }
}
