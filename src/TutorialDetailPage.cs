/*
 * Shows tutorial missions on a detail page. SetMission fills in the title, description and photo
 * for a tutorial. For a null or non-tutorial mission it falls back to reset text with a not-found
 * title, and in every case it then wires selection under the given parent. StartMission saves the
 * table-of-contents page so the binder can reopen there, then sends the two handled tutorial types
 * into an unlock state.
 */
using Assets.Scripts.Missions;
using Assets.Scripts.Platform;
using Assets.Scripts.Records;
using DarkTonic.MasterAudio;
using UnityEngine;

public class TutorialDetailPage : DetailPage
{
    public Material DefaultPhotoMaterial;
    public GameObject Photo;

    public override void SetMission(Mission mission, Selectable parent, int curTOCPage)
    {
        this.currentMission = mission;
        this.currentTOCPage = curTOCPage;
        if (this.currentMission != null)
        {
            // Only tutorial display params here
            if (currentMission.IsTutorial)
            {
                TextTitle.Text = currentMission.DisplayName;
                TextDescription.text = currentMission.Description;

                Material photoMat;
                // The material path is the platform resources path, a slash, and the mission's VR
                // or non-VR material name, depending on the current mode.
                if (AbstractPlatformUtil.Instance.IsVRMode())
                {
                    photoMat = Resources.Load<Material>(AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + mission.PhotoMaterialVR);
                }
                else
                {
                    photoMat = Resources.Load<Material>(AbstractPlatformUtil.Instance.GetResourcesPath() + "/" + mission.PhotoMaterialNonVR);
                }
                // A failed load returns null, in which case the default photo material is used.
                if (photoMat != null)
                {
                    Photo.GetComponent<Renderer>().sharedMaterial = photoMat;
                }
                else
                {
                    Photo.GetComponent<Renderer>().sharedMaterial = DefaultPhotoMaterial;
                }
            }
            else
            {
                logger.Warn("Tried to show a non-tutorial with the tutorial detail page. Use the mission detail page instead.");
                ResetText();
            }
        }
        else 
        {
            ResetText();
        }

        SetupSelectable(parent);
    }

    protected override void ResetText()
    {
        base.ResetText();
        TextTitle.Text = "<TUTORIAL NOT FOUND>";
    }

    protected override bool StartMission()
    {
        if (this.currentMission != null)
        {
            MasterAudio.PlaySound3DAtTransformAndForget("menubuttonpressed", transform);
            KTInputManager.Instance.AddInteractionPunch(StartButton.transform.position, 1f, 0.75f, 0.30f);
            // Saved before the scene change; MissionTableOfContentsPageManager reads it to reopen
            // on this page.
            SetupState.LastBombBinderTOCPage = this.currentTOCPage;

            // Tutorial
            if (!currentMission.IsTutorial)
            {
                logger.Warn("Tried to launch a non-tutorial from the tutorial page. Use the mission detail page instead.");
            }
            
            if (this.currentMission != null && this.currentMission.IsTutorial)
            {
                // Only GameOverview and Controls start anything. Other tutorial types fall through
                // and nothing is launched.
                switch (this.currentMission.TutorialType)
                {
                    case TutorialTypeEnum.GameOverview:
                        SceneManager.Instance.EnterUnlockStateFromSetup(UnlockState.DisplayType.GameOverview);
                        break;
                    case TutorialTypeEnum.Controls:
                        SceneManager.Instance.EnterUnlockStateFromSetup(UnlockState.DisplayType.Controls);
                        break;
                }
            }
        }
        else
        {
            logger.Warn("Mission is null, cannot start!");
        }

        // Returns false on every path, whether or not a tutorial was started.
        return false;
    }

}
