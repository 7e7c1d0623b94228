/*
 * Registers this object with NoticeController under its serialized type during Awake and forwards
 * show or hide requests to its NoticeIcon. The type defaults to Child.
 */
using UnityEngine;

[RequireComponent(typeof(NoticeIcon))]
public class NoticeHead : MonoBehaviour
{
    [SerializeField]
    protected NoticeIcon notice;
    [SerializeField]
    protected NoticeType type = NoticeType.Child;

    public NoticeType NoticeType
    {
        get
        {
            return type;
        }
    }

    private void Awake()
    {
        SceneInstance<NoticeController>.Instance.AddNoticeHead(this);
    }

    public void SetStatus(bool isShow)
    {
        notice.SetStatus(isShow);
    }
}
