/*
 * When clicked, calls MethodName on Reciver through SendMessage; if Reciver has no such method,
 * nothing happens.
 */
using UnityEngine;



	public class SASendMessageOnClick : SAOnClickAction {


		public GameObject Reciver;
		public string MethodName;



		
		protected override void OnClick () {
			Reciver.SendMessage(MethodName , SendMessageOptions.DontRequireReceiver);
		}
	}
