/*
 * Builds skinned character meshes from equipment parts and pools the objects that can be reused.
 * MergeMeshes maps each part's bones onto a target renderer's hierarchy by name through
 * CalcBonesDict. It then either gives a single part's mesh straight to the renderer or combines
 * several parts into one mesh, reusing a mesh already cached under the same mesh id. Heads with
 * two submeshes are split by CreateMesh into two single-submesh copies, pooled by renderer name.
 * Part instances and combined meshes sit in reference-counted caches that callers fill, reference
 * and release, and these caches are swept only when forced or when they reach a size threshold.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using AldaRix.Common;

namespace AldaRix.GameEngine.Logic
{
	public static class RoleModelMergeHelper
	{

		#region 缓存skinned mesh信息
		/// <summary>
		/// Scratch lists shared by every MergeMeshes call; they must be empty on entry, and the
		/// finally block there keeps that true even when a step throws.
		/// </summary>
		private static ListView<SkinnedMeshRenderer> smrs = new ListView<SkinnedMeshRenderer>();
		private static List<CombineInstance> combineInstances = new List<CombineInstance>();
		private static List<Material> materials = new List<Material>();
		private static List<Transform> bones = new List<Transform>();
		/// <summary>
		/// Maps a skeleton id to a table from transform name to index in that skeleton's
		/// GetComponentsInChildren array; each id is built once and never cleared here.
		/// </summary>
		private static DictionaryView<int, Dictionary<string, int>> SkeletonBonesDict = new DictionaryView<int, Dictionary<string, int>>();

		/// <summary>
		/// Keyed by the head renderer's object name; each value holds exactly two meshes, the split
		/// copies of submesh 0 and submesh 1.
		/// </summary>
		private static DictionaryView<string, Mesh[]> CachedHeadSubmeshes = new DictionaryView<string, Mesh[]>();
		#endregion

		#region part实例复用
		/// <summary>
		/// One pooled part instance plus the skeleton objects currently using it; once destroyed
		/// users are dropped, an empty list marks the instance for destruction in
		/// ClearPartInstanceCache.
		/// </summary>
		class RolePartCache
		{
			public string bundleID;
			public GameObject instance;
			public List<GameObject> refers = new List<GameObject>();
		}

		private static DictionaryView<string, RolePartCache> CachedRolePartMap = new DictionaryView<string, RolePartCache>();
		private static List<string> tempList = new List<string>();
		private static int MaxPartCount = 20;
		#endregion

		#region 骨骼合并模型复用
		private static int MaxCombinedMeshCount = 32;
		private static DictionaryView<long, MeshCache> CachedCombinedMeshs = new DictionaryView<long, MeshCache>();

		class MeshCache
		{
			/// <summary>
			/// Starts at 1 when the mesh is created, grows on each cache hit in GetRoleMesh and
			/// falls through RemoveRoleMeshRef; at zero or below the mesh can be removed.
			/// </summary>
			public int refCount;
			public Mesh mesh;
		}

		#endregion

		/// <summary>
		/// Preconditions: shaderIDs has an entry for every part at the same index, and every part
		/// has a SkinnedMeshRenderer in its children. With several parts, material i of the merged
		/// list lines up with submesh i of the combined mesh, because both follow part order and
		/// the combine keeps submeshes separate. With one part its mesh is used as is and meshID is
		/// ignored; with none, only the bone map is built. Exceptions are logged, not rethrown, so
		/// a failure may leave r partly updated.
		/// </summary>
		public static void MergeMeshes(int skeletonID, long meshID, SkinnedMeshRenderer r, List<GameObject> objParts, List<int> shaderIDs)
		{
			try
			{
				// Passing true includes inactive children, so the indices match those cached by
				// CalcBonesDict as long as the hierarchy is the same.
				var transforms = r.GetComponentsInChildren<Transform>(true);
				var bonesDict = CalcBonesDict(skeletonID, transforms);
				if (objParts.Count > 1)// 多部位
				{
					//收集所有smr
					for (int i = 0; i < objParts.Count; i++)
					{
						smrs.Add(objParts[i].GetComponentInChildren<SkinnedMeshRenderer>());
					}

					//尝试复用
					var mesh = GetRoleMesh(meshID);

					for (int i = 0; i < smrs.Count; i++)
					{
						var mesh_part = smrs[i];

						var shaderID = shaderIDs[i];
						if (shaderID > 0)
						{
							//替换medi_or_low部位的材质（没有用drag_mer材质的地方用m，有则不用）
							var oldMats = mesh_part.sharedMaterials;
							for (int j = 0; j < oldMats.Length; j++)
							{
								var oldM = oldMats[j];
                                Material newMat = null;
                                MaterialManager.GetReplacedMaterial(oldM, shaderID, out newMat);
								if(!newMat)
								{
									continue;
								}
								oldMats[j] = newMat;
							}
							materials.AddRange(oldMats);
						}
						else
						{
							materials.AddRange(mesh_part.sharedMaterials);
						}

						//骨骼映射
						for (int j = 0; j < mesh_part.bones.Length; j++)
						{
							var boneName = mesh_part.bones[j].name;
							var boneIdx = -1;
							// A bone whose name is not in the target skeleton adds nothing to the
							// list.
							if (!bonesDict.TryGetValue(boneName, out boneIdx))// 获取骨骼索引失败
							{
								continue;
							}

							Transform trans = transforms[boneIdx];
							bones.Add(trans);// 实际绑定的骨骼列表
						}							

						if (!mesh)
						{
							//如果头带有两组边缘光submesh，那么拷贝出来一份，不然被combine后无法动态修改边缘光颜色
							if (mesh_part.sharedMesh.subMeshCount == 2)
							{
								//尝试从复用池中get
								Mesh[] newMeshes;
								// Copies are shared by every part whose renderer has the same
								// name, and they are created only once per name until
								// ClearHeadMeshCache runs.
								if (!TryGetCachedHeadMeshes(mesh_part.name, out newMeshes))
								{
									newMeshes = new Mesh[]{
										CreateMesh(mesh_part.sharedMesh, 0),
										CreateMesh(mesh_part.sharedMesh, 1),
									};

									AddHeadMeshes(mesh_part.name, newMeshes);
								}


								combineInstances.Add(new CombineInstance { mesh = newMeshes[0], subMeshIndex = 0 });
								combineInstances.Add(new CombineInstance { mesh = newMeshes[1], subMeshIndex = 0 });
							}
							else
								combineInstances.Add(new CombineInstance { mesh = mesh_part.sharedMesh, subMeshIndex = 0 });
						}
					}

					if (!mesh)
					{
						mesh = new Mesh();
						mesh.name = meshID.ToString();
						// mergeSubMeshes false keeps one submesh per instance; useMatrices false
						// takes vertex data as stored, without applying any part transform.
						mesh.CombineMeshes(combineInstances.ToArray(), false, false);
                        AddRoleMesh(meshID, mesh);
					}

					//攒mesh
					r.sharedMesh = mesh;

					//整合骨骼绑定列表
					r.bones = bones.ToArray();

					//整合材质
					r.materials = materials.ToArray();
				}
				else if (objParts.Count == 1)// 单部位
				{
					var part = objParts[0];
					var smr = part.GetComponentInChildren<SkinnedMeshRenderer>();
					// 骨骼列表映射
					for (int i = 0; i < smr.bones.Length; i++)
					{
						var boneName = smr.bones[i].name;
						var boneIdx = -1; 
						if (!bonesDict.TryGetValue(boneName, out boneIdx))// 获取骨骼索引失败
						{
							continue;
						}
						Transform trans = transforms[boneIdx];
						bones.Add(trans);// 实际绑定的骨骼列表
					}
					r.sharedMesh = smr.sharedMesh;
					r.bones = bones.ToArray();
					  
					// Material替换
					var shaderID = shaderIDs[0];
					if(shaderID > 0)
					{
						var oldMats = smr.sharedMaterials;
						for (int j = 0; j < oldMats.Length; j++)
						{
							var oldM = oldMats[j];
							Material newMat = null;
							MaterialManager.GetReplacedMaterial(oldM, shaderID, out newMat);
							if (!newMat)
							{
								continue;
							}

							oldMats[j] = newMat;
						}

						r.materials = oldMats;
					}
					else
						r.materials = smr.sharedMaterials;
				}
			}
			catch (Exception e)
			{
				MUDebug.LogException(e);
			}
			finally
			{
				// Runs on success and failure alike, so the shared scratch lists never carry data
				// into the next call.
				smrs.Clear();
				materials.Clear();
				combineInstances.Clear();
				bones.Clear();
			}
		}

		/// <summary>
		/// Precondition: every hierarchy passed for one skeletonID has the same transform order,
		/// because indices stored on the first call are applied to later arrays. When names repeat,
		/// the last transform with that name wins.
		/// </summary>
		private static Dictionary<string, int> CalcBonesDict(int skeletonID, Transform[] transforms)
		{	
			//尝试直接从缓存里拿
			Dictionary<string, int> dict = new Dictionary<string, int>();
			if (SkeletonBonesDict.TryGetValue(skeletonID, out dict))
			{
				return dict;
			}

			//build映射信息
			dict = new Dictionary<string, int>();
			for (int i = 0; i < transforms.Length; i++)
			{
				var t = transforms[i];
				dict[t.name] = i;
			}

			SkeletonBonesDict[skeletonID] = dict;

			return dict;
		}

		/// <summary>
		/// Extracts one submesh into a standalone mesh with compacted vertices. Example: indices
		/// [5,7,5,9] map 5→0, 7→1 and 9→2, which gives triangles [0,1,0,2] and vertices copied from
		/// old 5, 7 and 9. Only positions, normals, uv and bone weights are copied, and the source
		/// needs all four for every vertex.
		/// </summary>
		private static Mesh CreateMesh(Mesh oldMesh, int subIndex)
		{
			//头上有2组边缘光的装备（能量护符）会影响缝合后的顶点色显示，所以这里将头的2组submesh拆开处理（材质也要分两个）
			var trisBase = oldMesh.GetIndices(subIndex);

			// The first map goes from old vertex index to new, the second from new back to old;
			// new indices follow the order of first appearance in the index buffer.
			var modifiedTriList = new Dictionary<int, int>(trisBase.Length / 3);
			var modifiedVertexList = new Dictionary<int, int>(trisBase.Length / 3);

			int newVertexIndex = 0;
			for (int k = 0; k < trisBase.Length; k++)
			{
				if (modifiedTriList.ContainsKey(trisBase[k])) continue;
				modifiedTriList.Add(trisBase[k], newVertexIndex);
				modifiedVertexList.Add(newVertexIndex, trisBase[k]);
				newVertexIndex++;
			}

			int[] triangles = new int[trisBase.Length];
			for (int triIter = 0; triIter < triangles.Length; triIter++)
			{
				triangles[triIter] = modifiedTriList[trisBase[triIter]];
			}

			Vector3[] oldVerticies = oldMesh.vertices;
			Vector3[] oldNormals = oldMesh.normals;
			Vector2[] oldUVs = oldMesh.uv;
			BoneWeight[] oldBoneWeights = oldMesh.boneWeights;

			Vector3[] newVertices = new Vector3[newVertexIndex];
			Vector3[] newNormals = new Vector3[newVertexIndex];
			Vector2[] newUVs = new Vector2[newVertexIndex];
			BoneWeight[] newBoneWeights = new BoneWeight[newVertexIndex];

			for (int p = 0; p < newVertexIndex; p++)
			{
				int originalIndex = modifiedVertexList[p];
				newVertices[p] = oldVerticies[originalIndex];
				newNormals[p] = oldNormals[originalIndex];
				newUVs[p] = oldUVs[originalIndex];
				newBoneWeights[p] = oldBoneWeights[originalIndex];

				//这里相当于将第二个submesh当做第一个submesh来处理了，也就是说
				//层顶acc和上一级的bindposes不一致（少了"4"那些裤子、护手、护臂等部位的bindpos信息）
				//因为后面会将第二个submesh放在runtime时的mesh.bindposes[2]处
				//index = x - oldMesh.bindposes.length
				if(subIndex > 0)
				{
					// Only the copy of submesh 1 is shifted down by the source bindpose count, and
					// it gets no bindposes of its own below.
					newBoneWeights[p].boneIndex0 -= oldMesh.bindposes.Length;
					newBoneWeights[p].boneIndex1 -= oldMesh.bindposes.Length;
					newBoneWeights[p].boneIndex2 -= oldMesh.bindposes.Length;
					newBoneWeights[p].boneIndex3 -= oldMesh.bindposes.Length;
				}
			}

			var mesh = new Mesh();
			// Vertices are assigned before triangles because Unity rejects triangle indices beyond
			// the current vertex count.
			mesh.vertices = newVertices;
			mesh.uv = newUVs;
			mesh.triangles = triangles;
			mesh.normals = newNormals;
			mesh.boneWeights = newBoneWeights;
			if(subIndex == 0) mesh.bindposes = oldMesh.bindposes;
			return mesh;
		}

		#region 层顶的头有特殊处理，需要复制mesh，所以记录起来减少重复创建

		private static bool TryGetCachedHeadMeshes(string key, out Mesh[] meshes)
		{
			return CachedHeadSubmeshes.TryGetValue(key, out meshes);
		}

		private static void AddHeadMeshes(string key, Mesh[] meshes)
		{
			CachedHeadSubmeshes.Add(key, meshes);
		}

		/// <summary>
		/// Destroys both pooled copies for every name and empties the pool, so the next head merge
		/// creates fresh copies.
		/// </summary>
		public static void ClearHeadMeshCache()
		{
			var itr = CachedHeadSubmeshes.GetEnumerator();
			while(itr.MoveNext())
			{
				GameObject.Destroy(itr.Current.Value[0]);
				GameObject.Destroy(itr.Current.Value[1]);
			}
			CachedHeadSubmeshes.Clear();
		}
		#endregion

		#region role部位实例缓存相关
		/// <summary>
		/// When the cached instance has been destroyed, drops the entry and returns false, so a
		/// stale key never hands back a dead object.
		/// </summary>
		public static bool TryGetPartInstance(string key, out GameObject part)
		{
			part = null;
			RolePartCache c;
			if (CachedRolePartMap.TryGetValue(key, out c))
			{
				part = c.instance;
				if (part) return true;
				else CachedRolePartMap.Remove(key);
			}

			return false;
		}

		/// <summary>
		/// The first instance registered under a key is kept; later calls with that key are ignored
		/// and leave the passed object alone.
		/// </summary>
		public static void AddPartInstance(string key, GameObject g)
		{
            if (!CachedRolePartMap.ContainsKey(key))
			    CachedRolePartMap.Add(key, new RolePartCache { bundleID = key, instance = g });
		}

        /// <summary>
        /// Ignores unknown keys, so the instance must be added first; until a user is added the
        /// entry counts as unused, and the next sweep destroys it.
        /// </summary>
        public static void AddRolePartRef(string bundleID, GameObject refSkeleton)
        {
            RolePartCache c;
            if (CachedRolePartMap.TryGetValue(bundleID, out c))
            {
                if (!c.refers.Contains(refSkeleton))
                {
                    c.refers.Add(refSkeleton);
                }
            }
        }

        public static void RemoveRolePartRef(string bundleID, GameObject refSkeleton)
        {
            RolePartCache c;
            if (CachedRolePartMap.TryGetValue(bundleID, out c))
            {
                c.refers.Remove(refSkeleton);
            }
        }

		/// <summary>
		/// Keys are gathered into tempList first because the dictionary cannot be changed while it
		/// is being enumerated.
		/// </summary>
		public static void ClearPartInstanceCache(bool forced)
		{
			if (!forced
				&& CachedRolePartMap.Count < MaxPartCount)
				return;
			
			var itr = CachedRolePartMap.GetEnumerator();
			while (itr.MoveNext())
			{
				var info = itr.Current.Value;
				var gameRolePart = info.instance;
				// 已被删除
				if (!gameRolePart)
				{
					tempList.Add(itr.Current.Key);
					continue;
				}

                // 删除引用关系不成立的
                for (int i = info.refers.Count - 1; i >= 0; i--)
                {
                    //已被删除
                    if (info.refers[i] == null)
                    {
                        info.refers.RemoveAt(i);
                    }
                }

				// 判断引用计数
				if (info.refers.Count == 0)
				{
					tempList.Add(itr.Current.Key);
				}
			}

			if (tempList.Count > 0)
			{
				for (int i = 0; i < tempList.Count; i++)
				{
					UnityEngine.Object.Destroy(CachedRolePartMap[tempList[i]].instance);
					CachedRolePartMap.Remove(tempList[i]);
				}

				tempList.Clear();
			}
		}
		#endregion

		#region role骨骼合并缓存相关
		/// <summary>
		/// Each hit counts as a new reference, so every successful call needs a matching
		/// RemoveRoleMeshRef.
		/// </summary>
		private static Mesh GetRoleMesh(long id)
		{

			MeshCache c = null;
			if (CachedCombinedMeshs.TryGetValue(id, out c))
			{
				if (c.mesh)
				{
					c.refCount++;
					return c.mesh;
				}
				else
				{
					//已被删除，不用显示destroy mesh
					CachedCombinedMeshs.Remove(id);
				}
			}

			return null;
		}

		/// <summary>
		/// The unforced sweep runs before the new entry is added, so the new mesh can never be
		/// evicted by it.
		/// </summary>
		private static void AddRoleMesh(long id, Mesh mesh)
		{
			ClearRoleMeshCache(false);
            CachedCombinedMeshs.Add(id, new MeshCache { refCount = 1, mesh = mesh });
		}

        public static void RemoveRoleMeshRef(long id)
        {
            MeshCache c = null;
            if (CachedCombinedMeshs.TryGetValue(id, out c))
            {
                // There is no lower bound; extra calls push refCount below zero, which the sweep
                // treats the same as zero.
                c.refCount--;
            }
        }

		/// <summary>
		/// Example with forced false: at 31 entries it returns early; at 32 it removes every entry
		/// whose mesh is destroyed or whose refCount is at most 0, and destroys those unused meshes
		/// that are still alive.
		/// </summary>
		public static void ClearRoleMeshCache(bool forced)
		{
			if(!forced && CachedCombinedMeshs.Count < MaxCombinedMeshCount)
				return;

			var itr = CachedCombinedMeshs.GetEnumerator();
			while (itr.MoveNext())
			{
				var info = itr.Current.Value;
				// 已被删除/已不被引用
				if (!info.mesh
					|| (info.mesh && info.refCount <= 0))
				{
					TempDeleteList.Add(itr.Current.Key);
				}
			}

			if (TempDeleteList.Count > 0)
			{
				for (int i = 0; i < TempDeleteList.Count; i++)
				{
					//先清空mesh引用，否则会因为combined的实例被destroy而导致引用到此mesh的对象mesh filter丢失
					var c = CachedCombinedMeshs[TempDeleteList[i]];
					if(c.mesh)
					{
						UnityEngine.Object.Destroy(c.mesh);
						c.mesh = null;
					}
					CachedCombinedMeshs.Remove(TempDeleteList[i]);

				}

				TempDeleteList.Clear();
			}
		}

        private static List<long> TempDeleteList = new List<long>();
		#endregion
	}
}
