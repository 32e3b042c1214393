using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A UI button's script: hands each click, with the button's GameObject, to one handler.
/// </summary>
public class GUI_Button : MonoBehaviour
{
    public delegate void OnClick(GameObject clickObject);

    private OnClick onClick;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Click);
    }

    public void SetNewListener(OnClick listener)
    {
        onClick = listener;
    }

    private void Click()
    {
        if (onClick != null)
            onClick(gameObject);
    }
}
