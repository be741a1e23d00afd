/*
 * Plays a flipbook on an NGUI texture widget by swapping its mainTexture through textureList_ at
 * frameRate_ frames per second. PlayStart, called from OnEnable when playOnStart_ is set, shows
 * the first frame and sets isStart_. Update then calls Play each frame until Stop clears that
 * flag.
 */
using UnityEngine;

public class uTextureAnimation : MonoBehaviour {
    [SerializeField] private bool      loop_          = false;
    [SerializeField] private bool      playOnStart_   = false;
    [SerializeField] private UITexture texture_       = null;

    [SerializeField] private float frameRate_ = 8f;

    [SerializeField] private Texture2D[] textureList_;

    private bool  isStart_;

    private float frameStartTime_;
    private int   playIndex_;

    private void OnEnable() {
        if(this.playOnStart_) {
            this.PlayStart();
        }
    }

    private void PlayStart() {
        this.isStart_        = true;
        this.frameStartTime_ = Time.time;
        this.playIndex_      = 0;

        this.Init();
    }

    private void Init() {
        // Index 0 is read here, so textureList_ needs at least one entry. A null entry leaves the
        // widget's current texture in place.
        if(this.textureList_[this.playIndex_] != null) {
            this.texture_.mainTexture = this.textureList_[this.playIndex_];
        }
    }

    private void Play() {
        // At frameRate_ 8 a frame lasts 0.125 s. At most one frame advances per Update, and the
        // timer restarts from the current time.
        float frameTime = 1f / this.frameRate_;
        if(this.frameStartTime_ + frameTime < Time.time) {
            this.playIndex_ = this.playIndex_ + 1;
            this.frameStartTime_ = Time.time;

            // With four textures, index 4 passes the end. Looping wraps it to 0; otherwise
            // playback stops with the last frame still shown.
            if(this.playIndex_ > this.textureList_.Length - 1) {
                if(this.loop_) {
                    this.playIndex_ = 0;
                }
                else {
                    this.Stop();
                    return;
                }
            }

            if(this.textureList_[this.playIndex_] != null) {
                this.texture_.mainTexture = this.textureList_[this.playIndex_];
            }
        }
    }

    private void Stop() {
        this.isStart_ = false;
    }

    private void Update() {
        if(this.isStart_) {
            this.Play();
        }
    }

    private void OnDestroy() {
        for(int i = 0; i < this.textureList_.Length; ++i) {
            this.textureList_[i] = null;
        }
    }

}
