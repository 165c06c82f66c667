/*
 * Carries the data for the inquiry confirmation modal: the entered field values, the category
 * labels and the callback run after a successful send. The stored dictionary and list are the
 * caller's own objects, reached through read-only properties.
 */
using UnityEngine;
using System.Collections.Generic;

public class InquiryConfirmModalDisplayOption : ModalDisplayOption {
	public System.Action onSuccess;

	public InquiryConfirmModalDisplayOption (string prefabPath, Dictionary<string, string> confirmData,
	                                         List<string> categoryType,System.Action cb) : base(prefabPath)
	{
		onSuccess = cb;
		inquiryData = new Dictionary<string, string> ();
		inquiryData = confirmData;

		categoryTypeList = new List<string> ();
		categoryTypeList = categoryType;
	}

	public Dictionary<string,string> inquiryData {get; private set;}

	public List<string> categoryTypeList {get; private set;}

}
