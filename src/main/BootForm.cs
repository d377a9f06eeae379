using System;
using System.IO;
using kairo.unity.ui;
using form;

namespace main {
	/// <summary>
	/// The boot form: loads the master data and the system save, sets the two volumes and changes
	/// to the title. The language button restarts the title through it.
	/// </summary>
	public class BootForm : MyFormBase {
		public BootForm() : base(0) {
		}

		public override bool Update() {
			apdat_.LoadMaster();
			apdat_.LoadSystem();
			SoundPlayer sp = SoundPlayer.GetInstance();
			sp.SetVolume(0, apdat_.sysSave_.ints[3] * 51);
			sp.SetVolume(1, apdat_.sysSave_.ints[4] * 51);
			apdat_.frmGame_ = new GameForm();
			return formMan_.ChangeCurrentForm(new TitleForm(), false);
		}
	}
}
