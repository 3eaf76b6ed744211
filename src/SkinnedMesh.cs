using UnityEngine;
using System.Collections.Generic;

public class SkinnedMesh : MonoBehaviour
{
    public List<List<Bone>> allBones = new List<List<Bone>>();
        
    /// <summary>
    /// The mesh argument is replaced by the renderer's shared mesh, so the caller's value is never
    /// read.
    /// </summary>
    public void BakeMesh(Mesh mesh){
        var smr = (SkinnedMeshRenderer) GetComponent(typeof(SkinnedMeshRenderer));
        mesh = smr.sharedMesh;
        
        Debug.Log(string.Format("{0} vertices, {1} weights, {2} bones", mesh.vertexCount, mesh.boneWeights.Length, smr.bones.Length));
        
        // Each call appends one entry per vertex without clearing allBones, so index i matches
        // vertex i only on the first call.
        for ( var vertexIndex = 0; vertexIndex < mesh.vertexCount; vertexIndex++ ){
            // First, find out where this vertex would be if this object wasn't animated,
            // and we're using the mesh in the object's bind/rest pose.
            var bindPoseVertexPosition = mesh.vertices[ vertexIndex ];
            
            // Convert into world space
            bindPoseVertexPosition = transform.TransformPoint( bindPoseVertexPosition );
            
            // Make a list of all bones that influence this vertex
            // using the mesh's bone weights.
            var vertexBoneWeights = mesh.boneWeights[ vertexIndex ];
            
            // A vertex has at most four bone slots; slots with weight 0 are skipped, so a vertex
            // with no weights still gets an empty list.
            var boneIndexes = new int[ 4 ] { vertexBoneWeights.boneIndex0, vertexBoneWeights.boneIndex1, vertexBoneWeights.boneIndex2, vertexBoneWeights.boneIndex3 };
            var boneWeights = new float[ 4 ] { vertexBoneWeights.weight0, vertexBoneWeights.weight1, vertexBoneWeights.weight2, vertexBoneWeights.weight3 };
            
            List<Bone> eachBones = new List<Bone>();
            allBones.Add(eachBones);
            
            for ( int flagIndex = 0; flagIndex < 4; flagIndex++){
                if ( boneWeights[ flagIndex ] > 0.0f ){
                    Bone thisBone = new Bone();
                    
                    eachBones.Add(thisBone);
                    
                    // Find out where the bone thinks this vertex is.
                    thisBone.bone = smr.bones[ boneIndexes[ flagIndex ] ];
                    
                    // Specify how much this bone should influence
                    // the vertex position
                    thisBone.weight = boneWeights[ flagIndex ];
                    
                    // Calculate the vertex, relative to the bone,
                    // in the bone's local space.
                    thisBone.delta = thisBone.bone.InverseTransformPoint( bindPoseVertexPosition );
                }
            }
        }
    }
    
    // Create a data structure for how much each bone influences the vertex.
    public class Bone{
        internal Transform bone;
        internal float weight;
        internal Vector3 delta;
    }
}
