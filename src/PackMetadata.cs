/*
 * Editor-creatable asset for one pack: id, display name, stages, a special flag, and a collection
 * item index that defaults to -1.
 */
using UnityEngine;

[CreateAssetMenu(order = 1000)]
public class PackMetadata : ScriptableObject
{
	public string Id;
	public string DisplayName;
	public StageMetadata[] stages;
	public bool isSpecial;
	/// パック解放で手に入るコレクションアイテムのインデックス。
	[Tooltip("パック解放で手に入るコレクションアイテムのインデックス。")]
	public int collectionItem = -1;
}
