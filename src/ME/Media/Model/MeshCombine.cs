/*
 * Merges the skinned meshes of several part prefabs into one mesh on an instance's
 * SkinnedMeshRenderer. Combine gathers the AvatarPart components first. For each part it then adds
 * one combine entry per submesh, collects materials from a temporary clone and resolves the part's
 * bone names under the instance. The renderer's mesh, materials and bones are replaced only when
 * the collected bone count matches the combined mesh's bind poses; otherwise the new mesh is
 * discarded and the renderer is left as it was.
 */
using System.Collections.Generic;
using UnityEngine;
using ME.Utils;

namespace ME.Media.Model {
    public class MeshCombine {

        public MeshCombine() {}

        public static void Combine(GameObject instance, GameObject[] partPrefabs) {

            if (instance == null || partPrefabs == null) return;
            var size = partPrefabs.Length;
            if (size == 0) return;

            var parts = new List<AvatarPart>(size);
            for (int i = 0; i < size; i++) {
                var pfb = partPrefabs[i];
                if (pfb != null) {
                    var comp = pfb.GetComponent<AvatarPart>();
                    if (comp != null) {
                        parts.Add(comp);
                    } else {
                        // Null prefabs are skipped silently, and prefabs without an AvatarPart are
                        // skipped with a warning in debug builds only.
                        if (Debug.isDebugBuild) Debug.LogWarning("!AvatarPart:" + pfb.name);
                    }
                }
            }
            var length = parts.Count;

            var renderPerson = instance.GetComponent<SkinnedMeshRenderer>();
            if (renderPerson == null) {
                if (Debug.isDebugBuild) Debug.LogWarning("!Renderer", instance);
                return;
            }

            var materials = new List<Material>();
            var bones = new List<Transform>();
            var combines = new List<CombineInstance>(length);

            for (int i = 0; i < length; ++i) {
                var part = parts[i];
                var renderPart = part.GetComponent<SkinnedMeshRenderer>();
                if (renderPart == null) {
                    if (Debug.isDebugBuild) Debug.LogWarning("!Renderer:" + part.name, part);
                    continue;
                }

                var meshPart = renderPart.sharedMesh;
                if (meshPart == null) {
                    if (Debug.isDebugBuild) Debug.LogWarning("!Renderer.mesh:" + part.name, part);
                    continue;
                }

                // One entry per submesh keeps every source submesh separate, so the material list
                // gathered below can line up with the combined submeshes.
                for (int idx = 0; idx < meshPart.subMeshCount; idx++) {
                    var ins = new CombineInstance();
                    ins.mesh = meshPart;
                    ins.subMeshIndex = idx;
                    combines.Add(ins);
                }

                // Materials are read from a throwaway clone because accessing renderer.materials
                // makes Unity create instance copies, and those copies then belong to the clone
                // rather than to the prefab.
                var cloneBones = Object.Instantiate(part.gameObject) as GameObject;

                for (int k = 0, maxk = part.bones.Count; k < maxk; k++) {

                    var boneName = part.bones[k];
                    var transPart = TransformEx.Find(instance.transform, boneName);
                    if (transPart != null) {

                        bones.Add(transPart);

                    } else {
                        // A missing bone is only logged, which leaves the bone list one short, and
                        // the count check after combining then rejects the mesh.
                        if (Debug.isDebugBuild) Debug.LogError("!Bone: " + boneName, part);
                    }

                }

                var renderBones = cloneBones.GetComponent<SkinnedMeshRenderer>();
                materials.AddRange(renderBones.materials);

                Object.Destroy(cloneBones);

            }

            var mesh = new Mesh();
            // With mergeSubMeshes false each entry stays its own submesh, and with useMatrices
            // false the entries' transforms are ignored.
            mesh.CombineMeshes(combines.ToArray(), false, false);

            // Example: parts listing 20 and 15 bones give 35 transforms. If the combined mesh has
            // 35 bind poses the result is applied, but one unresolved bone leaves 34 and the new
            // mesh is destroyed.
            if (bones.Count == mesh.bindposes.Length) {

                if (renderPerson.sharedMesh != null) {
                    Object.Destroy(renderPerson.sharedMesh);
                }

                mesh.name = "instance";
                renderPerson.sharedMaterials = materials.ToArray();
                renderPerson.bones = bones.ToArray();
                renderPerson.sharedMesh = mesh;
                renderPerson.updateWhenOffscreen = true;

            } else {

                Object.Destroy(mesh);
                if (Debug.isDebugBuild) Debug.LogWarning(string.Format("bind pose [{0}] {1} != {2}", mesh.name, bones.Count, mesh.bindposes.Length), renderPerson);
            }

        }

    }
}
