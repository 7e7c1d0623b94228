using CalviNor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Stands before an action for grown-ups: asks the sum of two numbers. Any answer closes the
/// popup, and only the right one then runs the "callback" parameter.
/// </summary>
public class MathGatePopup : SimplePopup
{
    [SerializeField] protected Text question;
    [SerializeField] protected InputField answer;
    [SerializeField] protected Button confirmButton;

    private int sum;
    private UnityAction callback;

    protected override void InitPopup()
    {
        base.InitPopup();

        int a = Random.Range(10, 50), b = Random.Range(10, 50);
        sum = a + b;
        question.text = a + " + " + b + " = ?";
        answer.text = "";
        callback = (UnityAction)parameters["callback"];

        confirmButton.onClick.RemoveAllListeners();
        confirmButton.onClick.AddListener(Answer);
    }

    private void Answer()
    {
        Close();
        if (answer.text == sum.ToString())
        {
            callback.Invoke();
        }
    }
}
