/*
 * Shows an alliance offer banner whose texts, notification image, sprites and the two player ids
 * are set through its properties by other code. Start looks up the scene object named "Ui" once
 * and keeps its Ui component. Accept passes the acceptance to it, while Accept and Decline both
 * fire the Hide animation trigger and then schedule the banner's removal, so Accept needs Start to
 * have run first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Telsafen.Kepler.Client.Alliance
{
    public class AllianceBannerButton : MonoBehaviour
    {
        /// <summary>
        /// Animator trigger parameter that plays the hiding animation, matched by name in the
        /// banner's Animator controller.
        /// </summary>
        public const string HideTrigger = "Hide";

        /// <summary>
        /// Seconds the banner stays after the Hide trigger, which is the time the hide animation
        /// gets to play before the object is destroyed.
        /// </summary>
        private const float BannerDestroyTime = 0.15f;

        [SerializeField]
        private Animator anim;

        [SerializeField]
        private Text firstPlayerName;

        [SerializeField]
        private Text secondPlayerName;

        [SerializeField]
        private Image notificationImage;

        [SerializeField]
        private Sprite[] notificationSprite;

        /// <summary>
        /// Only stored and exposed here; no method of this class reads either player id.
        /// </summary>
        private int outPlayerId;

        private int inPlayerId;

        private Ui ui;

        public Animator Anim
        {
            get
            {
                return anim;
            }
            set
            {
                anim = value;
            }
        }

        public int OutPlayerId
        {
            get
            {
                return outPlayerId;
            }
            set
            {
                outPlayerId = value;
            }
        }

        public int InPlayerId
        {
            get
            {
                return inPlayerId;
            }
            set
            {
                inPlayerId = value;
            }
        }

        public Text FirstPlayerName
        {
            get
            {
                return firstPlayerName;
            }
            set
            {
                firstPlayerName = value;
            }
        }

        public Text SecondPlayerName
        {
            get
            {
                return secondPlayerName;
            }
            set
            {
                secondPlayerName = value;
            }
        }

        public Image NotificationImage
        {
            get
            {
                return notificationImage;
            }
            set
            {
                notificationImage = value;
            }
        }

        public Sprite[] NotificationSprite
        {
            get
            {
                return notificationSprite;
            }
            set
            {
                notificationSprite = value;
            }
        }

        private void Start()
        {
            // Runs once per banner; if no active object named "Ui" is in the scene, Find returns
            // null and this line throws.
            ui = GameObject.Find("Ui").GetComponent<Ui>();
        }

        /// <summary>
        /// Нажатие кнопки принятия альянса.
        /// </summary>
        public void Accept()
        {
            // The banner's player ids are not passed along, so Ui must know the pending offer on
            // its own.
            ui.AcceptAlliance();
            anim.SetTrigger(HideTrigger);
            DestroyPanel();
        }

        /// <summary>
        /// Нажатие кнопки отказа от предложения альянса.
        /// </summary>
        public void Decline()
        {
            anim.SetTrigger(HideTrigger);
            DestroyPanel();
        }

        /// <summary>
        /// Удаление панели объявления альянса.
        /// </summary>
        public void DestroyPanel()
        {
            // Removes the whole banner object, with its children, after the delay rather than in
            // this frame.
            Destroy(gameObject, BannerDestroyTime);
        }
    }
}
