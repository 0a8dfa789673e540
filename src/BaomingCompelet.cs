/*
 * Carries one result: a return code, a type byte and five integer identifiers, all set once by the
 * constructor and kept as public fields.
 */
using UnityEngine;

public class BaomingCompelet {

	public int ret;
	public byte type;

	public int match_id;
	public int match_index;
	public int U_Bs_index;
	public int U_Bs_R_index;
	public int bmcaseid;

	public BaomingCompelet(int ret, byte type, int match_id, int match_index, int U_Bs_index, int U_Bs_R_index, int bmcaseid){
		this.ret = ret;
		this.type = type;
		this.match_id = match_id;
		this.match_index = match_index;
		this.U_Bs_index = U_Bs_index;
		this.U_Bs_R_index = U_Bs_R_index;
		this.bmcaseid = bmcaseid;
	}
}
