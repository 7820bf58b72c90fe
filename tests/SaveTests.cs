/*
 * Tests of SaveManager. The state is stored under the __save PlayerPrefs key as an encrypted XML
 * string and read back on relaunch. Purchases and unlocks are kept as one bit per index in each
 * category's owned mask.
 */
using System.Security.Cryptography;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SaveTests : Play
    {
        [Fact]
        public void The_state_is_saved_encrypted_and_the_next_launch_reads_it()
        {
            Assert.True(PlayerPrefs.HasKey("__save"));
            State.m_Jeton = 42;
            State.highScore[3] = 900;
            SaveManager.Instance.Save();
            string stored = PlayerPrefs.GetString("__save");
            // The raw stored string must not show the type name, while Helper.Decrypt yields the
            // XML element holding the value.
            Assert.DoesNotContain("SaveState", stored);
            Assert.Contains("<m_Jeton>42</m_Jeton>", Helper.Decrypt(stored));

            Relaunch();
            Assert.Equal(42, State.m_Jeton);
            Assert.Equal(900, State.highScore[3]);
        }

        [Fact]
        public void With_no_save_a_fresh_state_is_created_and_stored()
        {
            SaveManager.Instance.ResetSave();
            State.m_Gemme = 7;
            // After ResetSave, Load finds no key and builds a fresh state. The 7 set just before
            // is gone, and only the first ship's bit is owned.
            SaveManager.Instance.Load();
            Assert.Equal(0, State.m_Gemme);
            Assert.Equal(1, State.SpaceshipOwned);
            Assert.True(PlayerPrefs.HasKey("__save"));
        }

        [Fact]
        public void A_corrupt_save_throws_and_the_state_stays()
        {
            State.m_Gemme = 11;
            SaveState before = State;
            PlayerPrefs.SetString("__save", "not a save!");
            // Each bad value must make Load throw before the state is replaced, so the same
            // SaveState instance, with m_Gemme 11, remains.
            Assert.ThrowsAny<System.FormatException>(() => SaveManager.Instance.Load());
            PlayerPrefs.SetString("__save", Helper.Encrypt("<broken"));
            Assert.ThrowsAny<System.InvalidOperationException>(() => SaveManager.Instance.Load());
            PlayerPrefs.SetString("__save", "QUJDREVGR0g=");
            Assert.ThrowsAny<CryptographicException>(() => SaveManager.Instance.Load());
            Assert.Same(before, State);
            Assert.Equal(11, State.m_Gemme);
        }

        [Fact]
        public void A_purchase_needs_tokens_gems_and_level_and_spends_only_tokens_and_gems()
        {
            var save = SaveManager.Instance;
            State.m_Jeton = 100; State.m_Gemme = 5; State.m_Level = 2;
            // The arguments are index, then the m_Jeton, m_Gemme and m_Level costs, then category.
            // Each failing call exceeds exactly one of 100, 5 and 2 by one.
            Assert.False(save.BuyObject(1, 101, 0, 0, "spaceship"));
            Assert.False(save.BuyObject(1, 0, 6, 0, "spaceship"));
            Assert.False(save.BuyObject(1, 0, 0, 3, "spaceship"));
            Assert.Equal((100, 5, 2), (State.m_Jeton, State.m_Gemme, State.m_Level));

            // Paying exactly 100 and 5 leaves 0 and 0, while m_Level 2 only has to be met, not
            // spent. Bit 1 joins bit 0, giving 3 in the saved XML.
            Assert.True(save.BuyObject(1, 100, 5, 2, "spaceship"));
            Assert.Equal((0, 0, 2), (State.m_Jeton, State.m_Gemme, State.m_Level));
            Assert.Equal(0b11, State.SpaceshipOwned);
            Assert.Contains("<SpaceshipOwned>3</SpaceshipOwned>", Helper.Decrypt(PlayerPrefs.GetString("__save")));
        }

        [Fact]
        public void An_owned_item_or_colour_is_refused()
        {
            State.m_Jeton = 50;
            // Index 0 is already owned in both categories, so the buy is refused and nothing is
            // spent.
            Assert.False(SaveManager.Instance.BuyObject(0, 0, 0, 0, "trail"));
            Assert.False(SaveManager.Instance.BuyColor(0, 10, 0, 0, "rocket"));
            Assert.Equal(50, State.m_Jeton);
        }

        [Fact]
        public void Each_index_owns_one_bit_of_its_own_category()
        {
            var save = SaveManager.Instance;
            // Unlocking index 3 adds 8 to the starting 1, giving 9, and touches no other
            // category's mask.
            save.UnlockTrailColor(3);
            Assert.Equal(0b1001, State.trailColorOwned);
            Assert.True(save.IsColorOwned(3, "trail"));
            Assert.False(save.IsColorOwned(2, "trail"));
            Assert.False(save.IsColorOwned(3, "rocket"));
            Assert.False(save.IsColorOwned(3, "wheels"));
            Assert.True(save.BuyColor(2, 0, 0, 0, "spaceship"));
            Assert.Equal(0b101, State.spaceshipColorOwned);
            Assert.Equal(0b1001, State.trailColorOwned);
        }
    }
}
