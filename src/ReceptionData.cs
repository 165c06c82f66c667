/*
 * Holds a reception's customer type, special gauge and cut-in flag, all set once in the
 * constructor. It builds ReceptionCustomerData only from special data that is present and not
 * flagged as null.
 */
using UnityEngine;

public class ReceptionData
{
	public DEFINE_APP.RECEPTION.CUSTOMER customerType
	{
		get;
		private set;
	}

	public float specialGauge
	{
		get;
		private set;
	}

	public bool isCutInAnimation
	{
		get;
		private set;
	}

	public ReceptionCustomerData customer
	{
		get;
		private set;
	}

	public ReceptionData(DEFINE_APP.RECEPTION.CUSTOMER customerType, float specialGauge = 0f, bool isCutInAnimation = false, AppData special = null)
	{
		this.customerType = customerType;
		this.specialGauge = specialGauge;
		this.isCutInAnimation = isCutInAnimation;
		// Otherwise customer stays null, so callers must check it before use.
		customer = null;
		if (special != null && !special.isNull)
		{
			customer = new ReceptionCustomerData(special, this.customerType);
		}
	}
}
