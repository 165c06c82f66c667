/*
 * Two read-only records for forms: a name with a string array and an int, and a name with a bool,
 * each filled once by its constructor.
 */
using UnityEngine;

public class UtilForm  {

	public class FormRatio{
		public readonly string	name;
		public readonly string[]arr;
		public readonly int		def;

		public FormRatio(string name,string[] arr,int def){
			this.name = name;
			this.arr  = arr;
			this.def  = def;
		}
	}

	public class FormCheckBox {

		public readonly string name;
		public readonly bool def;

		public FormCheckBox(string name, bool def) {
			this.name = name;
			this.def = def;
		}
		
	}



}
