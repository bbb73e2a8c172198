/*
 * Asset listing all packs, loaded from Resources under Packs; FindPack returns the first pack
 * whose Id matches, or null if none does.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu(order = 1001)]
public class PackMetadataContainer : ScriptableObject
{
	public PackMetadata[] packs;
	public PackMetadata FindPack(string id)
	{
		return packs.FirstOrDefault(p => p.Id == id);
	}

	public static PackMetadataContainer Load()
	{
		return Resources.Load("Packs", typeof(PackMetadataContainer)) as PackMetadataContainer;
	}
}
