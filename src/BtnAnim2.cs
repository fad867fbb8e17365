/*
 * A gaze button that swaps sprites between normal, hover and disabled states and shows a hover
 * background while hovered. m_hover makes GazeEnter and GazeExit act only on a real change. A
 * circle button hovers only while the gaze point is within m_r of its centre, checked on each stay
 * frame, so its enter reports false and leaves hover to OnGazeStay. With m_enableTextForever off,
 * the label shows only during gaze.
 */
using UnityEngine;
using UnityEngine.UI;


public class BtnAnim2 : Teleport {
    public Sprite m_spriteNormal;
    public Sprite m_spriteHover;
    public Sprite m_spriteHoverBK;
    public Sprite m_spriteDisabled;
    public bool m_circle;

    private BtnColorCtrl m_btnColorCtrl;
    private Image m_imageHoverBK;
    private Button m_btn;
    private bool m_hover;
    private float m_r;
    public float m_scale = 0.3f;
    public bool m_enableTextForever = true;

    void Awake() {
        // Takes the second Image found, counting inactive ones, as the hover background, so at
        // least two Images must exist under this object.
        m_imageHoverBK = GetComponentsInChildren<Image>(true)[1];
        m_btn = GetComponentInChildren<Button>();
        m_btnColorCtrl = GetComponent<BtnColorCtrl>();
        if (m_spriteNormal) {
            // Half the sprite width scaled to world units; a 200-pixel sprite with scale 0.3 gives
            // 200 × 0.005 × 0.3 × 0.5 = 0.15.
            m_r = m_spriteNormal.rect.width * 0.005f * m_scale * 0.5f;
        }

        if(!m_enableTextForever) {
            EnableText(false);
        }
    }

    // Use this for initialization
    void Start () {
        SetHoverBKSprite(null);
        SetBtnSprite(m_spriteNormal);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public override bool OnGazeEnter() {
        if (m_disabled) {
            return false;
        }
        
        if(!m_enableTextForever) {
            EnableText(true);
        }

        if (m_circle) {
            return false;
        }

        GazeEnter();

        return true;
    }

    public override bool OnGazeStay(Vector3 intersectionPosition) {
        if (m_disabled) {
            return false;
        }

        bool ret = true;

        if(m_circle) {
            // The world-space distance from the button's centre decides hover on every stay frame,
            // so moving out of the circle ends the hover while gaze stays on the object.
            float d = Vector3.Distance(gameObject.transform.position, intersectionPosition);
            if(d < m_r) {
                GazeEnter();
                ret = true;
            } else {
                GazeExit();
                ret = false;
            }
        }

        return ret;
    }

    /// <summary>
    /// Drops any hover when the object is disabled, so it does not come back showing the hover
    /// state.
    /// </summary>
    void OnDisable() {
        GazeExit();
    }

    public override void OnGazeExit() {
        if (m_disabled) {
            return;
        }

        if(!m_enableTextForever) {
            EnableText(false);
        }

        // A circle button hovered at its last stay frame still ends its hover here.
        if (m_circle && !m_hover) {
            return;
        }

        GazeExit();
    }

    public void SetText(string text) {
        if (!m_btn) {
            // Lets the setters work before Unity has run Awake, for example on an inactive object,
            // by finding the button and sprites by hand.
            Awake();                // 只能调用1次
        }
        if (m_btn) {
            m_btn.GetComponentInChildren<Text>().text = text;
        }
    }

    public void SetColor(Color c) {
        if (!m_btn) {
            Awake();                // 只能调用1次
        }
        if (m_btn) {
            m_btn.GetComponentInChildren<Text>(true).color = c;
        }
    }

    public void SetBtnSprite(Sprite s) {
        if (m_btn) {
            // A null sprite turns the Image off rather than showing it empty.
            m_btn.image.enabled = s? true:false;
            m_btn.image.sprite = s;
        }
    }

    public void SetHoverBKSprite(Sprite s) {
        if (m_imageHoverBK) {
            m_imageHoverBK.enabled = s ? true : false;
            m_imageHoverBK.sprite = s;
        }
    }
    public void SetSpriteNormal(Sprite s) {
        m_spriteNormal = s;
    }

    public void SetSpriteHover(Sprite s) {
        m_spriteHover = s;
    }

    public void SetSpriteDisabled(Sprite s) {
        m_spriteDisabled = s;
    }

    public void EnableText(bool enabled) {
        if (m_btn != null) {
            Text text = m_btn.GetComponentInChildren<Text>();
            if (text != null) {
                text.enabled = enabled;
            }
        }
    }

    /// <summary>
    /// On re-enable, restores the hover sprite if still hovered and one exists, otherwise the
    /// normal sprite.
    /// </summary>
    public virtual void disabled(bool disabled) {
        base.disabled(disabled);
        if(disabled) {
            SetBtnSprite(m_spriteDisabled);
        } else {
            if (m_hover && m_spriteHover) {
                SetBtnSprite(m_spriteHover);
            } else {
                SetBtnSprite(m_spriteNormal);
            }
        }
    }

    /// <summary>
    /// Without a hover sprite, only the background changes and the button keeps its current sprite.
    /// </summary>
    public void GazeEnter() {
        if (!m_hover) {
            SetHoverBKSprite(m_spriteHoverBK);
            if (m_spriteHover) {
                SetBtnSprite(m_spriteHover);
            }
            m_hover = true;
        }
    }

    public void GazeExit() {
        if (m_hover) {
            SetHoverBKSprite(null);
            SetBtnSprite(m_spriteNormal);
            m_hover = false;
        }
    }
}
