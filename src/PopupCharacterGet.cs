/*
 * Shows won characters or monsters one at a time from a static queue that every instance of this
 * popup shares. Each entry gets a spine model and a grade-coloured name. Its reveal animation
 * plays either directly or after the PopupCharacterGetFx popup calls ShowResult. Closing removes
 * the head of the queue, opens a new popup for the next entry, and tells an open 10-draw result
 * popup to continue.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupCharacterGet : PopupBase
{
    private BaseObject _curBaseObject;
    /// <summary>
    /// Stays -1 unless the shown entry is a Character.
    /// </summary>
    private int _jobGrade = -1;
    private bool _isEffectShow = true;
    /// <summary>
    /// Static, so entries queued by one popup outlive it, and the head entry is always the one on
    /// screen.
    /// </summary>
    private static List<BaseObject> _resultList = new List<BaseObject>();

    public void InitPopup(List<BaseObject> resultList, bool isEffectShow = true)
    {
        // Results are appended to the current queue, so a call made while results are still
        // pending adds to them; the popup showing entry 0 goes on to them and this one closes.
        bool isShowing = 0 < _resultList.Count;
        _resultList.AddRange(resultList);
        if (isShowing)
        {
            PopupManager.Instance.Close(gameObject);
        }
        else if (0 < _resultList.Count)
        {
            InitPopup(_resultList[0], isEffectShow);
        }
    }

    // 정보 초기화
    private void InitPopup(BaseObject data, bool isEffectShow = true)
    {
        _curBaseObject = data;
        _isEffectShow = isEffectShow;
        // 캐릭터
        if (_curBaseObject is Character)
        {
            DesignCharacter design = (_curBaseObject as Character).getDesignData();
            
            UILabel classText = transform.Find("Label").GetComponent<UILabel>();

            GameObject CharacterSpineObject = NGUITools.AddChild(transform.Find("PositionResult").gameObject, ResManager.GetObject("SpineData/", "Prefab_ObjectSpine"));
            CharacterSpineObject.name = "CharacterSpine";

            ObjectSpine spine = CharacterSpineObject.GetComponent<ObjectSpine>();

            DesignCharacterGrade designGrade = TableManager.Instance.GetDesignCharacterGrade((_curBaseObject as Character)._grade);

            if (null != designGrade)
            {
                // The grade's colour label comes first and NGUI's [-] closes the colour after the
                // name.
                classText.text = string.Format("{1}{0}[-]", TableManager.String(design._name), designGrade._nameLabel);
            }

            spine.Init(design._spineFolder, design._spineData, ObjectSpine.Animation.idle, classText);
            spine.SetRenderQValue(3);

            DesignCharacterJob designJobData = TableManager.Instance.GetDesignCharacterJob(design._job);
            _jobGrade = designJobData._jobGrade;
        }
        // 몬스터
        else
        {
            DesignMonster design = (_curBaseObject as Monster).getDesignData();
            
            UILabel classText = transform.Find("Label").GetComponent<UILabel>();

            GameObject MonsterSpineObject = NGUITools.AddChild(transform.Find("PositionResult").gameObject, ResManager.GetObject("SpineData/", "Prefab_ObjectSpine"));
            MonsterSpineObject.name = "CharacterSpine";

            ObjectSpine spine = MonsterSpineObject.GetComponent<ObjectSpine>();

            DesignMonsterGrade designGrade = TableManager.Instance.GetMonsterGrade(design._grade);

            if (null != designGrade)
            {
                classText.text = string.Format("{1}{0}[-]", TableManager.String(design._name), designGrade._nameLabel);
            }

            spine.Init(design._spineFolder, design._spineData, ObjectSpine.Animation.idle, classText);
            spine.SetRenderQValue(3);
        }

        if (isEffectShow)
        {
            // The effect popup gets this instance and calls ShowResult once its animation
            // completes.
            PopupCharacterGetFx fx = PopupManager.Instance.Show<PopupCharacterGetFx>(PopupManager.PopupType.CharacterGetFx, Define.PopupAnimation.None, false);
            fx.InitPopup(this);
        }
        else
        {
            ShowResult();
        }
    }

    private void playAni()
    {
        AnimationSequence sequence = gameObject.AddComponent<AnimationSequence>();
        sequence.PlaySequence("Ani_CharacterGachaResult_" + _jobGrade, AnimationEnd);
    }

    private void AnimationEnd(GameObject obj)
    {
    }

    private void playAniMonster()
    {
        AnimationSequence sequence = gameObject.AddComponent<AnimationSequence>();
        sequence.PlaySequence("Ani_MonsterGachaResult", AnimationEnd);
    }



    /// <summary>
    /// Starts the reveal after 0.3 seconds through Invoke, which finds the method by its name
    /// string.
    /// </summary>
    public void ShowResult()
    {
        // 캐릭터
        if (_curBaseObject is Character)
        {
            Invoke("playAni", 0.3f);
        }
        // 몬스터
        else
        {
            Invoke("playAniMonster", 0.3f);
        }
    }

    // 메시지 출력
    public override void Message(UIButton btn)
    {
        if (btn.gameObject.name.Equals("Close"))
        {
            // The head entry is removed only after this popup closes; the next entry keeps the
            // same effect setting.
            PopupManager.Instance.Close(gameObject);

            _resultList.RemoveAt(0);

            if(0 < _resultList.Count)
            {
                PopupCharacterGet script = PopupManager.Instance.Show<PopupCharacterGet>(PopupManager.PopupType.CharacterGet, Define.PopupAnimation.None, false);
                script.InitPopup(_resultList[0], _isEffectShow);
            }

            // 10뽑 완료창
            PopupCharacter10GachaResult script10 = PopupManager.Instance.GetPopupScript<PopupCharacter10GachaResult>(PopupManager.PopupType.Character10GachaResult);
            // Called on every close, including the close of the last entry.
            if (null != script10)
            {
                script10.LoopOpenGachaScroll();
            }
        }
    }
}
