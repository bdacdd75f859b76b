/*
 * Holds two chat commands and exposes each twice through explicit interface members: the setter
 * interface can execute them, while the model interface can only observe them, and each execution
 * reaches every subscriber.
 */
using System;
using UniRx;

public class NamePanelModel : INamePanelModelSetter, INamePanelModel
{
    private readonly ReactiveCommand<string> _activeChat = new ReactiveCommand<string>();
    private readonly ReactiveCommand _inactiveChat = new ReactiveCommand();
    

    IObservable<string> INamePanelModel.ActiveChat => _activeChat;
    IObservable<Unit> INamePanelModel.InactiveChat => _inactiveChat;

    IReactiveCommand<string> INamePanelModelSetter.ActiveChat => _activeChat;
    IReactiveCommand<Unit> INamePanelModelSetter.InactiveChat => _inactiveChat;
}
