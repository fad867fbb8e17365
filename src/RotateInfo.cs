/*
 * Shows the camera's yaw as a whole-degree number built from digit sprites. Update reacts only
 * when the yaw changes. SetSprite then writes each digit into the images, and ChangeAlpha makes
 * visible only the group of images that matches the number's digit count: three, two or one.
 */
using UnityEngine;
using UnityEngine.UI;


public class RotateInfo : MonoBehaviour
{
    public Sprite zero;
    public Sprite one;
    public Sprite two;
    public Sprite three;
    public Sprite four;
    public Sprite five;
    public Sprite six;
    public Sprite seven;
    public Sprite eight;
    public Sprite nine;
    public Transform camera;
    /// <summary>
    /// Three digit groups: hh, ht and hu for three digits; tt and tu for two; uu for one.
    /// </summary>
    public Image hh;
    public Image ht;
    public Image hu;
    public Image tt;
    public Image tu;
    public Image uu;

    //float is fine, because angle is  [0.0, 360.0]
    private float angle;

    //same as teleport but fake teleport
    private Color enableColor = new Color(1, 1, 1, 0.8f);
    /// <summary>
    /// Fully transparent, so hidden digit images keep their sprite but show nothing.
    /// </summary>
    private Color disableColor = new Color(0, 0, 0, 0);

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (null == camera)
        {
            return;
        }

        Vector3 ea = camera.eulerAngles;
        // Exact float comparison, so the display is redrawn on any change of yaw, even within the
        // same whole degree.
        if (ea.y == angle)
        {
            return;
        }

        if (null == hh || null == ht || null == hu
            || null == tt || null == tu || null == uu)
        {
            return;
        }

        // angle is stored only after the images pass the check, so if images are unassigned, every
        // later frame tries again.
        angle = ea.y;

        //change sprite
        SetSprite();
        ChangeAlpha();
    }

    private void ChangeAlpha()
    {
        // Example: 45.2 gives 0.452 and 4.52, so the two-digit group tt and tu is shown and the
        // others are hidden.
        if (angle / 100 >= 1)
        {
            hh.color = ht.color = hu.color = enableColor;
            tt.color = tu.color = uu.color = disableColor;
        }
        else if (angle / 10 >= 1)
        {
            tt.color = tu.color = enableColor;
            hh.color = uu.color = hu.color = ht.color = disableColor;
        }
        else
        {
            uu.color = enableColor;
            hh.color = hu.color = ht.color = tu.color = tt.color = disableColor;
        }
    }

    private void SetSprite()
    {
        // Example: 273.6 gives hund 2, ten 7 and units 3. tu is set twice, first to the tens and
        // then to the units, so it ends on the units digit for the two-digit group.
        int hund = (int)angle / 100;
        int ten = (int)angle % 100 / 10;
        int units = (int)angle % 10;

        hh.sprite = GetSpriteByInt(hund);

        tt.sprite = tu.sprite = ht.sprite = GetSpriteByInt(ten);

        uu.sprite = tu.sprite = hu.sprite = GetSpriteByInt(units);
    }

    private Sprite GetSpriteByInt(int index)
    {
        Sprite sprite = null;

        switch (index)
        {
            case 0:
                {
                    sprite = zero;
                }
                break;

            case 1:
                {
                    sprite = one;
                }
                break;

            case 2:
                {
                    sprite = two;
                }
                break;

            case 3:
                {
                    sprite = three;
                }
                break;

            case 4:
                {
                    sprite = four;
                }
                break;

            case 5:
                {
                    sprite = five;
                }
                break;

            case 6:
                {
                    sprite = six;
                }
                break;

            case 7:
                {
                    sprite = seven;
                }
                break;

            case 8:
                {
                    sprite = eight;
                }
                break;

            case 9:
                {
                    sprite = nine;
                }
                break;

            // eulerAngles lie between 0 and 360, so each digit is 0 to 9. Any other value would
            // show zero.
            default:
                {
                    sprite = zero;
                }
                break;
        }

        return sprite;
    }
}
