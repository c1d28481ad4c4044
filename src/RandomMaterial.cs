/*
 * Assigns a randomly chosen entry of an inspector-set material array to a renderer, once when the
 * component starts and again whenever one of its public methods is called. Each picking method
 * writes directly to targetRenderer.sharedMaterial, and the RefreshMaterial and ShuffleMaterial
 * methods only forward to one of them. The PickAny methods and ChangeMaterial draw from the whole
 * array, while the PickLater methods never choose index 0.
 */
using UnityEngine;

public class RandomMaterial : MonoBehaviour
{
	/// <summary>
	/// Must be assigned before Start runs, because Start writes to it immediately.
	/// </summary>
	public Renderer targetRenderer;

	/// <summary>
	/// Needs at least one material for the whole-array picks and at least two for the PickLater
	/// picks. With an empty array, Random.Range(0, 0) returns 0, which is out of bounds.
	/// </summary>
	public Material[] materials;
	public void RefreshMaterialA()
	{
		ChangeMaterial();
	}
	public void PickAnyMaterialA()
	{
		// Integer Random.Range excludes its upper bound, so with four materials this yields an
		// index from 0 to 3. Setting sharedMaterial replaces the renderer's material asset
		// reference and does not create an instanced copy.
		targetRenderer.sharedMaterial = materials[Random.Range(0, materials.Length)];
	}
	public void ShuffleMaterialA()
	{
		PickLaterMaterialB();
	}
	public void ShuffleMaterialB()
	{
		PickLaterMaterialE();
	}
	public void PickAnyMaterialB()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(0, materials.Length)];
	}
	public void ShuffleMaterialC()
	{
		PickAnyMaterialB();
	}
	public void ShuffleMaterialD()
	{
		PickAnyMaterialC();
	}
	public void ShuffleMaterialE()
	{
		PickAnyMaterialG();
	}
	public void PickAnyMaterialC()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(0, materials.Length)];
	}
	public void ChangeMaterial()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(0, materials.Length)];
	}
	public void PickAnyMaterialD()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(0, materials.Length)];
	}
	public void PickLaterMaterialA()
	{
		// Starting at 1 skips the first material, so with four entries the index is 1 to 3. With a
		// single entry, Random.Range(1, 1) returns 1, which indexes past the end of the array.
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void ShuffleMaterialF()
	{
		PickLaterMaterialA();
	}
	public void ShuffleMaterialG()
	{
		PickAnyMaterialF();
	}
	public void ShuffleMaterialH()
	{
		PickLaterMaterialK();
	}
	public void ShuffleMaterialI()
	{
		PickAnyMaterialC();
	}
	public void PickLaterMaterialB()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void ShuffleMaterialJ()
	{
		PickLaterMaterialI();
	}
	public void ShuffleMaterialK()
	{
		PickLaterMaterialD();
	}
	public void PickAnyMaterialE()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(0, materials.Length)];
	}
	public void ShuffleMaterialL()
	{
		PickAnyMaterialA();
	}
	public void ShuffleMaterialM()
	{
		PickAnyMaterialF();
	}
	public void PickLaterMaterialC()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void ShuffleMaterialN()
	{
		PickLaterMaterialF();
	}
	public void PickLaterMaterialD()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void PickAnyMaterialF()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(0, materials.Length)];
	}
	public void PickLaterMaterialE()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void PickLaterMaterialF()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void ShuffleMaterialO()
	{
		PickAnyMaterialA();
	}
	public void ShuffleMaterialP()
	{
		PickAnyMaterialB();
	}
	public void PickAnyMaterialG()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(0, materials.Length)];
	}
	/// <summary>
	/// Gives the renderer a random material from the whole array as soon as the component starts.
	/// </summary>
	public void Start()
	{
		ChangeMaterial();
	}
	public void PickLaterMaterialG()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void ShuffleMaterialR()
	{
		PickLaterMaterialG();
	}
	public void ShuffleMaterialQ()
	{
		PickAnyMaterialG();
	}
	public void ShuffleMaterialS()
	{
		PickAnyMaterialB();
	}
	public void ShuffleMaterialT()
	{
		PickLaterMaterialA();
	}
	public void PickAnyMaterialH()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(0, materials.Length)];
	}
	public void PickLaterMaterialH()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void PickLaterMaterialI()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void PickLaterMaterialJ()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void PickLaterMaterialK()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	public void ShuffleMaterialU()
	{
		PickAnyMaterialB();
	}
	public void PickLaterMaterialL()
	{
		targetRenderer.sharedMaterial = materials[Random.Range(1, materials.Length)];
	}
	/// <summary>
	/// Makes a fresh draw over the whole array, which can pick the material that is already
	/// assigned.
	/// </summary>
	public void RefreshMaterialB()
	{
		ChangeMaterial();
	}
}
