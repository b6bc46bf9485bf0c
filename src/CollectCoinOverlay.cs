/*
 * Coin bonus popup. While open it refreshes once per second. It shows MainMenuOverlay's countdown,
 * or a ready message once PlayerDataManager.timeLeft reaches zero. Its OK button pays 100 coins
 * when the bonus is ready and not yet collected.
 */
using UnityEngine;
using UnityEngine.UI;


    public class CollectCoinOverlay : BaseOverlay<CollectCoinOverlay>
    {
        [SerializeField]
        private Text timeLabel;
        [SerializeField]
        private Text titleLabel;

        public override void Open()
        {
            base.Open();
            // Called by name with no delay, then every second.
            InvokeRepeating("GetTimer", 0, 1f);


        }

        void GetTimer()
        {

            int hour = BaseBundledOverlay<MainMenuOverlay>.Instance.Hours;
            int min = BaseBundledOverlay<MainMenuOverlay>.Instance.Minutes;
            int sec = BaseBundledOverlay<MainMenuOverlay>.Instance.Seconds;

            // Zero or less means ready; the countdown values are ignored then.
            if (MonoManager<PlayerDataManager>.Instance.timeLeft <= 0)
            {
                timeLabel.text = "100";
                titleLabel.text = "NOW GET YOUR COIN BONUS!";
            }
            else
            {
                timeLabel.text = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
                titleLabel.text = "YOUR COIN BONUS IS COMING SOON!";
            }


        }


        public void OnClickOK()
        {
            // Payment needs the bonus to be both ready and uncollected; otherwise OK only closes.
            // Setting CollectCoin blocks a second payout through this button.
            if (MonoManager<PlayerDataManager>.Instance.timeLeft <= 0 && MonoManager<PlayerDataManager>.Instance.CollectCoin == false)
            {
                MonoManager<AudioManager>.Instance.PlaySound("coindrop");
            	MonoManager<PlayerDataManager>.Instance.AddPlayerCoins(100, "Collect Coin");
                MonoManager<PlayerDataManager>.Instance.CollectCoin = true;
                Close();
            
            }
            else
            {
            MonoManager<AudioManager>.Instance.PlaySound("tapbt");
            Close();
            }

        }

    }
