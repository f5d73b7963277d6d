/*
 * Sends the email and password field values as an account update when the button is clicked, then
 * shows the reply in an OK message box.
 */
using UnityEngine;

public class AccountManager : MonoBehaviour {
	[SerializeField]
	private UIInput email;

	[SerializeField]
	private UIInput password;

	[SerializeField]
	private GUIButton btSubmit;

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable(){
		btSubmit.onClick += OnSubmit;
	}

	void OnDisable(){
		btSubmit.onClick -= OnSubmit;
	}

	void OnSubmit(){
		string message = "Your accout has been updated";
		HttpHandle.User.UpdateEmail( email.value, password.value, (result) => {
			// An "ok" reply shows the fixed confirmation text; any other reply string is shown
			// unchanged.
			MessageBox.Show(
				MessageBox.MessageType.OK, 
				string.Empty, 
				result == "ok" ? message:result,
				null,
				null,
				null
			);
		});
	}

	// Update is called once per frame
	void Update () {
 	}
}
