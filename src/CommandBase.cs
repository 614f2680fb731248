using System.Windows.Forms;

public abstract class CommandBase : Form {
    internal Button cmdCheck = new Button { Text = "Check", Left = 10, Top = 10 };
    internal Button cmdGo = new Button { Text = "Go", Left = 90, Top = 10 };
    internal Button cmdUpdateProgram = new Button { Text = "Update program", Left = 170, Top = 10, Width = 110 };
    internal CheckBox optfix = new CheckBox { Text = "Fix", Left = 290, Top = 10 };
    internal SaveFileDialog cmdGoConvertFile = new SaveFileDialog();
    internal Label lblStatus = new Label { Left = 10, Top = 45, Width = 380 };
    internal Label lblVersions = new Label { Left = 10, Top = 70, Width = 380 };

    protected CommandBase() {
        Width = 410;
        Height = 130;
        Controls.AddRange(new Control[] { cmdCheck, cmdGo, cmdUpdateProgram, optfix, lblStatus, lblVersions });
        cmdCheck.Click += (sender, e) => Execute();
    }

    public abstract void Execute();

    internal void DisplayVersions() {
        lblVersions.Text = SharedState.RatioA + " / " + SharedState.RatioB;
    }

    internal void RestoreControls() {
        cmdCheck.Enabled = cmdGo.Enabled = cmdUpdateProgram.Enabled = true;
    }
}
