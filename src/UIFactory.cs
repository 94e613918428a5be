using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;

/// <summary>The factory window: the TaskPanel of the tapped entity's job queue.</summary>
public class UIFactory : WindowBase
{
    [SerializeField] TaskPanel taskPanel;

    public override bool Open(EntityBase entity)
    {
        if (!Open()) return false;
        taskPanel.Init(entity.GetData<ComponentJobQueueData>());
        return true;
    }

    public override void OnOpen() => taskPanel.Open();

    public override void OnClose() => taskPanel.Close();
}
