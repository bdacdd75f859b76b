/*
 * Read side of the bottom HUD menu: chat input selection and chat clicks.
 */
using System;
using UniRx;

public interface IBottomHudMenuViewModel
{
    IReadOnlyReactiveProperty<bool> ChatInputSelected { get; }
    IObservable<Unit> OnClickChat();
}
