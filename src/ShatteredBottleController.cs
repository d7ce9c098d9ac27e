/*
 * Holds the shards of a broken bottle together with their start positions, which OnValidate
 * captures in the editor in matching order. Each time the object is disabled, the shards return to
 * those positions and about half are randomly hidden, so each break shows a different set.
 * SetMaterial gives all shards one material.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShatteredBottleController : MonoBehaviour
{
    [SerializeField] private List<MeshRenderer> shards = new List<MeshRenderer>();
    [SerializeField] private List<Vector3> shardsStartPositions = new List<Vector3>();

    public void ResetPositions()
    {
        int i = 0;
        foreach (var mr in shards)
        {
            var tr = mr.transform;
            mr.gameObject.SetActive(Random.value > 0.5f);
            tr.localPosition = shardsStartPositions[i];
            tr.localRotation = Quaternion.identity;
            i++;
        }
    }

    private void OnValidate()
    {
        shards.Clear();
        shards.AddRange(GetComponentsInChildren<MeshRenderer>(true));
        shardsStartPositions.Clear();
        foreach (var mr in shards)
        {
            shardsStartPositions.Add(mr.transform.localPosition);
        }
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        ResetPositions();
    }

    internal void SetMaterial(Material newMat)
    {
        foreach (var item in shards)
        {
            item.material = newMat;
        }
    }
}
