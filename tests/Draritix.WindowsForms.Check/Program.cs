using System;
using System.Windows.Forms;
using Draritix.Windows.Forms;

namespace Draritix.WindowsForms.Check
{
    /// <summary>
    /// Runs the control library's jobs as a form shows them: a number typed into a nullable up-down becomes its value,
    /// held within Minimum and Maximum, and an emptied box is null; a design list removes the first card with a key and
    /// tells its listeners once. Prints each check and "N passed, N failed".
    /// </summary>
    public static class Program
    {
        private static int passed;
        private static int failed;

        [STAThread]
        public static int Main()
        {
            using (var form = new Form())
            {
                var upDown = new NullableNumericUpDown { Minimum = 0, Maximum = 1000 };
                form.Controls.Add(upDown);
                form.Show();
                int changes = 0;
                upDown.ValueChanged += (s, e) => changes++;

                upDown.Text = "250";
                Check(upDown.Value == 250m && changes == 1, $"typed 250 gives the value {upDown.Value} and one change");
                upDown.Text = "5000";
                Check(upDown.Value == 1000m, $"typed 5000 is held at the maximum: {upDown.Value}");
                upDown.Text = "";
                Check(upDown.Value == null, $"an emptied box is null: {upDown.Value?.ToString() ?? "null"}");
                upDown.UpButton();
                Check(upDown.Value == 0m, $"up from empty starts at the minimum: {upDown.Value}");
                Check(upDown.Text == "0", $"the value stepped to from an empty box is shown: '{upDown.Text}'");

                var combo = new NullableComboBox();
                combo.Items.AddRange(new object[] { "Apple", "Banana" });
                form.Controls.Add(combo);
                combo.Text = "app";
                bool prefixAccepted = form.ValidateChildren();
                combo.Text = "";
                Check(!prefixAccepted && form.ValidateChildren(), $"a typed prefix of an item is refused ({prefixAccepted}), an emptied box is not");
            }

            var cards = new DesignListItemCollection();
            cards.Add("a", "Alpha");
            cards.Add("b", "Beta");
            cards.Add("b", "Beta again");
            int notified = 0;
            cards.PropertyChanged += (s, e) => notified++;
            Check(cards.Remove("b") && cards.Count == 2 && cards[1].Text == "Beta again" && notified == 1, "removing key b takes the first card with it and notifies once");
            Check(!cards.Remove("c") && notified == 1 && cards.ContainsKey("a"), "removing a missing key changes nothing");

            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed == 0 ? 0 : 1;
        }

        private static void Check(bool condition, string what)
        {
            Console.WriteLine((condition ? "ok: " : "FAILED: ") + what);
            if (condition) passed++; else failed++;
        }
    }
}
