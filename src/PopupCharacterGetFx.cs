/*
 * Plays a one-shot "character get" spine effect over a background and then hands control back to a
 * PopupCharacterGet. When the animation completes, CompleteSpine closes this popup and calls that
 * popup's ShowResult, so the reveal starts only after the effect ends.
 */
using UnityEngine;
using Spine.Unity;

public class PopupCharacterGetFx : PopupBase 
{
    private PopupCharacterGet _popupCharacterGet;

    public void InitPopup(PopupCharacterGet popupCharacterGet)
    {
        _popupCharacterGet = popupCharacterGet;

        UISprite back = transform.Find("Background").GetComponent<UISprite>();

        GameObject fxObj = ResManager.GetObject("FxData/Character_Get/", "Prefab_Fx_Character_Get");
        GameObject fx = NGUITools.AddChild(gameObject, fxObj);
        fx.name = "FxCharacterGet";

        // Scaled up to 360 on each axis to fit the UI.
        fx.transform.localScale = new Vector3(360.0f, 360.0f, 360.0f);

        SkeletonAnimation currentAnimation = fx.GetComponent<SkeletonAnimation>();
        // Subscribed before the animation is set so the single completion reaches CompleteSpine.
        currentAnimation.state.Complete += CompleteSpine;
        currentAnimation.gameObject.AddComponent<SpineSoundAttach>();

        currentAnimation.state.ClearTrack(0);
        // Played once without looping, so Complete fires once.
        currentAnimation.state.SetAnimation(0, "idle", false);

        TargetRenderQChanger changer = fx.GetComponent<TargetRenderQChanger>();
        // Keeps the effect's render queue relative to the background sprite.
        changer.SetTarget(back, 1);
    }
    
    /// <summary>
    /// Buttons are ignored while the effect plays.
    /// </summary>
    public override void Message(UIButton btn)
    {

    }

    public void CompleteSpine(Spine.TrackEntry trackEntry)
    {
        PopupManager.Instance.Close(gameObject, Define.PopupAnimation.None);

        if(null != _popupCharacterGet)
        {
            _popupCharacterGet.ShowResult();
        }
    }
}
