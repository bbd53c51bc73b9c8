public class Smoke { [Xunit.Fact] public void T() { System.Console.WriteLine(typeof(System.Windows.Forms.Form)); } }
