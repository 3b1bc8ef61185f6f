/*
 * Plays one WelraVioScenarios scenario per test through Child.Run, each in a fresh folder that
 * holds a copy of every file from Child.OutputDir. Run prepares that folder and the environment
 * and returns the exit code and output. Passes and the tray test judge the result.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test copies the program with Tests.exe into a new folder and plays one scenario of
    /// WelraVioScenarios there (see WelraVioHost), on this X display.
    /// </summary>
    public class WelraVioTests
    {
        static int Run(string scenario, out string output)
        {
            // A fresh folder per call keeps files a scenario writes away from other tests.
            string dir = Child.NewFolder();
            foreach (string file in Directory.GetFiles(Child.OutputDir))
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            // HOME and XDG_CONFIG_HOME point inside the new folder, so per-user files written
            // during a scenario stay in it.
            return Child.Run(Path.Combine(dir, "Tests.exe"), scenario, out output,
                "MONO_IOMAP=all", "HOME=" + Path.Combine(dir, "home"), "XDG_CONFIG_HOME=" + Path.Combine(dir, "config"));
        }

        static void Passes(string scenario)
        {
            string output;
            // The exit code is ignored here; only the leading PASSED line decides.
            Run(scenario, out output);
            // Mono may add warnings on stderr, which follows.
            Assert.True(output.StartsWith("PASSED\n"), output);
        }

        [Fact]
        public void Start_reads_and_rewrites_the_ini_starts_the_log_reads_the_buttons_sends_the_resolution_and_opens_the_port()
        {
            Passes("Start");
        }

        [Fact]
        public void Console_buttons_move_and_click_and_are_listed()
        {
            Passes("ConsoleButtons");
        }

        [Fact]
        public void Ductor_mode_sets_each_ductor_from_the_current_job_and_ends_with_unit0_or_unit13()
        {
            Passes("DuctorMode");
        }

        [Fact]
        public void Test_ini_buttons_replay_their_units_and_touchdataIP_ini_is_reloaded()
        {
            Passes("TestButtonsAndReload");
        }

        [Fact]
        public void Event_list_saves_oldest_first_and_clears_and_the_tray_menu_views_hides_and_exits()
        {
            string output;
            // This scenario passes only when both the exit code 137 and a leading EXIT line
            // appear.
            int code = Run("EventListAndTray", out output);
            // Exit kills the process.
            Assert.True(code == 137 && output.StartsWith("EXIT\n"), code + output);
        }

        [Fact]
        public void Screen_points_dialog_sends_transfers_saves_and_loads_points()
        {
            Passes("ScreenPointsDialog");
        }
    }
}
