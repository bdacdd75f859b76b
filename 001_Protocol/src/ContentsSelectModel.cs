/*
 * Tracks which UI content is selected as a reactive value, logs each non-NONE selection to
 * Firebase Analytics as the current screen, and resets the selection to NONE when a scene load is
 * reported unless a caller asked to keep it. SetContents passes each request through
 * GetNextContentsType, which keeps the last three requests and may turn a move to NONE into a
 * return to an earlier content, for back-key handling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using Sirenix.Serialization;
using UniRx;
using Table;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

public class ContentsSelectModel : IDisposable
{
    private readonly ReactiveProperty<CONTENTS_TYPE> _contents = new ReactiveProperty<CONTENTS_TYPE>(CONTENTS_TYPE.NONE);
    
    //바로 연결
    private readonly Dictionary<CONTENTS_TYPE,CONTENTS_TYPE> _backContentsType = new Dictionary<CONTENTS_TYPE, CONTENTS_TYPE>(new ContentsTypeEqualityComparer())
    {
        {CONTENTS_TYPE.BAG_EQUIP,CONTENTS_TYPE.BAG},
        {CONTENTS_TYPE.BAG_FOOD,CONTENTS_TYPE.BAG},
        {CONTENTS_TYPE.BAG_MAT,CONTENTS_TYPE.BAG},
        {CONTENTS_TYPE.BAG_GEM,CONTENTS_TYPE.BAG}
    };

    //백 히스토리에 따라 가는걸 처리하자
    private readonly List<CONTENTS_TYPE> _contentsHistory = new List<CONTENTS_TYPE>();
    /// <summary>
    /// Set by SetContentsUntilSceneLoading and cleared after the next loading notification, so it
    /// protects the selection across exactly one notification.
    /// </summary>
    private bool _isUpkeepUntilSceneLoading;
    private readonly IDisposable _whenloadingDisposable;

    private readonly IDisposable _whenContentsChagned;
    
    protected ContentsSelectModel(SceneLoadingModel loadingModel)
    {
        _whenloadingDisposable = loadingModel.IsSingleLoadingProperty
            .Subscribe(_ =>
            {
                //현재 컨텐츠 유지상태이면 패스
                if(!_isUpkeepUntilSceneLoading)
                    _contents.Value = CONTENTS_TYPE.NONE;
                
                _isUpkeepUntilSceneLoading = false;
            });

        _whenContentsChagned =
            _contents.Where(e => CONTENTS_TYPE.NONE != e)
                .Subscribe(e =>
                {
                    //로깅 기능, 이런식으로 편하게 사용하면 됨.
                    FirebaseAnalytics.SetCurrentScreen(e.ToString(), e.ToString());
                });
    }

    public IObservable<CONTENTS_TYPE> Contents {get { return _contents; }}

    public void SetContents(CONTENTS_TYPE contents)
    {
        CONTENTS_TYPE realContents;
        // A request equal to the current content is dropped without touching the history.
        if(!GetNextContentsType(contents, out realContents))
            return;

        _contents.Value = realContents;
    }

    public void SetContentsUntilSceneLoading(CONTENTS_TYPE contents)
    {
        _isUpkeepUntilSceneLoading = true;
        SetContents(contents);
    }

    private bool GetNextContentsType(CONTENTS_TYPE contents, out CONTENTS_TYPE realContents)
    {
        realContents = contents;
        if (_contents.Value == contents)
            return false;
        
        _contentsHistory.Add(contents);
        
        // The history holds at most three entries; a fourth push drops the oldest.
        if(_contentsHistory.Count > 3)
            _contentsHistory.RemoveAt(0);

        //유니티 백 키 처리
        if (_contentsHistory.Count > 1)
        {
            // Example: history [BAG, BAG_GEM] and a NONE request give [BAG, BAG_GEM, NONE];
            // BAG_GEM is in the map, so BAG is selected and replaces NONE at the end of the
            // history.
            var latestContents = _contentsHistory[_contentsHistory.Count - 1];
            var backContents = _contentsHistory[_contentsHistory.Count - 2];
            
            if (latestContents == CONTENTS_TYPE.NONE && _backContentsType.ContainsKey(backContents))
            {
                realContents = _backContentsType[backContents];
                _contentsHistory.RemoveAt(_contentsHistory.Count - 1);
                _contentsHistory.Add(realContents);
                return true;
            }
        }

        //유니티 백키로 컨텐츠 뒤로가기 처리
        if (_contentsHistory.Count > 2)
        {
            var latestContents = _contentsHistory[_contentsHistory.Count - 1];
            var backContents1 = _contentsHistory[_contentsHistory.Count - 2];
            var backContents2 = _contentsHistory[_contentsHistory.Count - 3];

            // Example: history [BAG, CHARACTER_INFO, NONE] selects BAG again, so backing out of
            // character info returns to where it was opened from. This rule is only reached when
            // the bag rule above did not apply.
            if (backContents2 != CONTENTS_TYPE.NONE
                && backContents1 == CONTENTS_TYPE.CHARACTER_INFO 
                && latestContents == CONTENTS_TYPE.NONE)
            {
                realContents = backContents2;
                _contentsHistory.RemoveAt(_contentsHistory.Count - 1);
                _contentsHistory.Add(realContents);
                return true;
            }
        }

        // Any other request is used as given.
        return true;
    }

    public CONTENTS_TYPE GetContents()
    {
        return _contents.Value;
    }

    public void Dispose()
    {
        _whenloadingDisposable.SafeDispose();
        _whenContentsChagned.SafeDispose();
    }
}
