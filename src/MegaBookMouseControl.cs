/*
 * Turns book pages when a click's raycast hits prevcollider or nextcollider. The first time a next
 * click leaves the page at MaxPageVal() - 2, the item finishes and records seeBook in GameInfo.
 */
using UnityEngine;
public class MegaBookMouseControl : ActionItem {
    public MegaBookBuilder book;
    public Collider prevcollider;
    public Collider nextcollider;

    void Update() {
        if (canuse() && prevcollider && nextcollider) {
            if (Input.GetMouseButtonDown(0)) {
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) {
                    if (hit.collider == prevcollider) {
                        book.PrevPage();
                    }

                    if (hit.collider == nextcollider) {
                        book.NextPage();
                        if (!hasFinish) {
                            if (book.page == book.MaxPageVal() - 2) {
                                setFinish(false, true);
                                GameInfo.addGameInfo(GameInfo.seeBook);
                            }
                        }
                    }

                    // The page is read after the turn, so the sound plays only for pages strictly
                    // between 0 and MaxPageVal().
                    if (book.page > 0 && book.page < book.MaxPageVal()) {
                        SoundManager.instance.PlayAudioEffect(audioEffectName);
                    }
                }
            }
        }
    }

    public override void doSaveFinish() {
        this.setSaveFinish(false);
        GameInfo.addGameInfo(GameInfo.seeBook);
    }
}
