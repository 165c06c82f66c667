/*
 * Specializes ServerAccess for API requests: each constructor forwards the API name, request
 * parameters and callbacks to the base, and BaseSetting replaces the timeout and server path with
 * the API values. Overloads without a give-up or status-error callback pass null for it and set
 * isShowNotice to true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApiAccess : ServerAccess {

	/// <summary>
	/// Only this overload lets the caller choose isShowNotice; the base constructor takes the
	/// give-up callback before the status-error one and the notice flag last.
	/// </summary>
	public ApiAccess(string apiName, IDictionary<object, object> argParams, System.Action<ServerAccess, AppData> accessSuccess, bool isShowNotice, System.Action<Access> giveupCallback = null, System.Action<ServerAccess, AppData> statusError = null)
		 : base(apiName, argParams, accessSuccess, giveupCallback, statusError, isShowNotice) {
	}

	public ApiAccess(string apiName, IDictionary<object, object> argParams, System.Action<ServerAccess, AppData> accessSuccess)
		 : base(apiName, argParams, accessSuccess, null, null, true) {
	}

	public ApiAccess(string apiName, IDictionary<object, object> argParams, System.Action<ServerAccess, AppData> accessSuccess, System.Action<ServerAccess, AppData> statusError)
		 : base(apiName, argParams, accessSuccess, null, statusError, true) {
	}

	public ApiAccess(string apiName, IDictionary<object, object> argParams, System.Action<ServerAccess, AppData> accessSuccess, System.Action<Access> giveupCallback)
		 : base(apiName, argParams, accessSuccess, giveupCallback, null, true) {
	}

	public ApiAccess(string apiName, IDictionary<object, object> argParams, System.Action<ServerAccess, AppData> accessSuccess, System.Action<Access> giveupCallback, System.Action<ServerAccess, AppData> statusError)
	     : base(apiName, argParams, accessSuccess, giveupCallback, statusError, true) {
	}

	protected override void BaseSetting() {
		// The base runs first, so the two assignments below override whatever it sets for timeOut
		// and serverPath.
		base.BaseSetting();
		this.timeOut = DEFINE_APP.ACCESS.TIME_OUT_API;
		this.serverPath = DEFINE_APP.ACCESS.PATH_API_BASE;
	}

}
