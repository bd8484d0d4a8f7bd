/*
 * Plain field holder with no methods; date stays an unparsed string.
 */
using UnityEngine;
using LitJson;

public class Post {

	public int post_id;
	public int post_type;
	public int count;
	public string date;
}
