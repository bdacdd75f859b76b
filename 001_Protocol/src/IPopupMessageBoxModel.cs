/*
 * Opens a message box from plain text or localization keys. A CallByLocalizeAutoOk variant also
 * takes secondTime. Each call returns an observable bool answer.
 */
using System;

public interface IPopupMessageBoxModel
{
    IObservable<bool> Call(string title, string text, PopupMessageBoxModel.MessageBoxType boxType);
    IObservable<bool> CallByLocalize(string titleKey, string textKey, PopupMessageBoxModel.MessageBoxType boxType);
    IObservable<bool> CallByLocalizeAutoOk(string titleKey, string textKey, PopupMessageBoxModel.MessageBoxType boxType, float secondTime);
}
