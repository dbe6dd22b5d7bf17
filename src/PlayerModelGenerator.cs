/*
 * Builds a 3D player model from appearance codes. SetupPrefab picks a body prefab by height,
 * SetupBuild picks kit and skin meshes by weight and height, and the other Setup methods map skin,
 * facial hair, hair and kit colour codes to materials from inspector arrays or from Resources by
 * name. Both GeneratePlayer overloads assign these to the "Kit", "Skin" and "Hair" renderers under
 * the prefab's first child. They differ only in that the PlayerData version passes the hair mesh
 * through DoubleMeshBackfaces. Each call instantiates a new GameObject that the caller owns.
 */
using mygame;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerModelGenerator : MonoBehaviour
{
    /// <summary>
    /// One prefab per height code, chosen by SetupPrefab.
    /// </summary>
    public GameObject tallPrefab;
    public GameObject mediumPrefab;
    public GameObject shortPrefab;
    public GameObject mediumShortPrefab;
    public GameObject mediumTallPrefab;

    /// <summary>
    /// Each hair material array is indexed by the colour index from SetupHairColour, 0 to 3, so it
    /// needs four entries.
    /// </summary>
    public Material[] afroHairMat;
    public Material[] longHairMat;
    public Material[] mohecanHairMat;
    public Material[] ponytailHairMat;
    public Material[] shortHairMat;
    public Material[] veryShortHairMat;
    public Material[] shortSidesHairMat;
    public Material[] shortBackSidesHairMat;

    /// <summary>
    /// Returned by SetupHairMesh. The hair renderer receives the mesh and SetupHairColour's
    /// material separately.
    /// </summary>
    public Mesh afroHairMesh;
    public Mesh longHairMesh;
    public Mesh mohecanHairMesh;
    public Mesh ponytailHairMesh;
    public Mesh shortHairMesh;
    public Mesh veryShortHairMesh;
    public Mesh shortSidesHairMesh;
    public Mesh backAndSidesHairMesh;

    /// <summary>
    /// Indexed by the colour index from SetupSkin, 0 to 4, so each array needs five entries.
    /// </summary>
    public Material[] stubbleMat;
    public Material[] beardMat;
    public Material[] shavedMat;

    /// <summary>
    /// Indexed by the height index from SetupBuild, 0 to 2.
    /// </summary>
    public Mesh[] kitBig;
    public Mesh[] kitMedium;
    public Mesh[] kitSkinny;
    public Mesh[] skinBig;
    public Mesh[] skinMedium;
    public Mesh[] skinSkinny;

    public Material[] kits;

    /// <summary>
    /// Column and row count; GetHairSpritePos returns cells that fall within this 4 by 2 grid.
    /// </summary>
    private Vector2 hairSheetSize = new Vector2(4, 2);


    public GameObject GeneratePlayer(SeFixtureInfo.SePlayerInfo playerInfo, int kitColour)
    {
        float weight = playerInfo.weight;
        float height = playerInfo.height;
        int skinColour = playerInfo.skinColour;
        int facialHair = playerInfo.facialHair;
        int hairColour = playerInfo.hairColour;
        int hairstyle = playerInfo.hairstyle;

        // Height chooses the prefab, and the model's parts are found under its first child.
        GameObject playerModal = SetupPrefab(height);
        Transform build = playerModal.transform.GetChild(0);
        //find kit and skin, assign meshes and materials
        Mesh[] mesh = SetupBuild(weight, height);
        build.Find("Kit").GetComponent<SkinnedMeshRenderer>().sharedMesh = mesh[0];
        build.Find("Kit").GetComponent<SkinnedMeshRenderer>().material = SetupKit(kitColour);
        build.Find("Skin").GetComponent<SkinnedMeshRenderer>().sharedMesh = mesh[1];
        // Kit colour 0 gets a third slot for gloves. In Unity, the slot order (skin, socks,
        // gloves) maps to the Skin mesh's submeshes in order.
        Material[] skinMat;
        if (kitColour == 0)
        {
            skinMat = new Material[3];
        } else
        {
            skinMat = new Material[2];
        }
        skinMat[0] = SetupSkin(skinColour, facialHair);
        skinMat[1] = SetupSocks(kitColour);
        if (kitColour == 0)
        {
            skinMat[2] = SetupGloves(kitColour);
        }

        build.Find("Skin").GetComponent<SkinnedMeshRenderer>().materials = skinMat;

        //find hair, setup mesh and colours
        Mesh hairMesh = SetupHairMesh(hairstyle);
        // For hairstyle 4 SetupHairMesh returns null, which leaves the Hair renderer without a
        // mesh.
        build.Find("Hair").GetComponent<SkinnedMeshRenderer>().sharedMesh = hairMesh;
        build.Find("Hair").GetComponent<SkinnedMeshRenderer>().material = SetupHairColour(hairColour, hairstyle);

        return playerModal;
    }

    public GameObject GeneratePlayer(PlayerData playerData, int kitColour)
    {
        float weight = playerData.weight;
        float height = playerData.height;
        int skinColour = playerData.skinColour;
        int facialHair = playerData.facialHair;
        int hairColour = playerData.hairColour;
        int hairstyle = playerData.hairstyle;

        GameObject playerModal = SetupPrefab(height);
        Transform build = playerModal.transform.GetChild(0);
        //find kit and skin, assign meshes and materials
        Mesh[] mesh = SetupBuild(weight, height);
        build.Find("Kit").GetComponent<SkinnedMeshRenderer>().sharedMesh = mesh[0];
        build.Find("Kit").GetComponent<SkinnedMeshRenderer>().material = SetupKit(kitColour);
        build.Find("Skin").GetComponent<SkinnedMeshRenderer>().sharedMesh = mesh[1];
        Material[] skinMat;
        if (kitColour == 0)
        {
            skinMat = new Material[3];
        } else
        {
            skinMat = new Material[2];
        }
        skinMat[0] = SetupSkin(skinColour, facialHair);
        skinMat[1] = SetupSocks(kitColour);
        if (kitColour == 0)
        {
            skinMat[2] = SetupGloves(kitColour);
        }

        build.Find("Skin").GetComponent<SkinnedMeshRenderer>().materials = skinMat;

        //find hair, setup mesh and colours
        Mesh hairMesh = SetupHairMesh(hairstyle);
        // Replaces the mesh with a new one that draws both faces, so the hair is also visible from
        // inside. For style 4 the null input yields an empty mesh.
        hairMesh = DoubleMeshBackfaces(hairMesh);
        build.Find("Hair").GetComponent<SkinnedMeshRenderer>().sharedMesh = hairMesh;
        build.Find("Hair").GetComponent<SkinnedMeshRenderer>().material = SetupHairColour(hairColour, hairstyle);

        return playerModal;
    }

    private GameObject SetupPrefab(float height)
    {
        GameObject build;
        //add prefab
        if (height == 1)
        {
            build = Instantiate(shortPrefab);
        }

        else if (height == 2)
        {
            build = Instantiate(mediumPrefab);
        }

        else if (height == 3)
        {
            build = Instantiate(tallPrefab);
        }

        else if (height == 4)
        {
            build = Instantiate(mediumShortPrefab);
        }

        else if (height == 5)
        {
            build = Instantiate(mediumTallPrefab);
        }

        else
        {
            build = Instantiate(mediumPrefab);
        }

        return build;
    }

    private Material SetupKit(int kitColour)
    {
        // Loads the Resources asset named after the colour, so kit 5 loads "5_kit". SetupGloves
        // does the same with "_gloves".
        Material kits = Resources.Load<Material>(kitColour + "_kit");
        return kits;
    }

    public Material SetupGloves(int kitColour)
    {
        Material gloves = Resources.Load<Material>(kitColour + "_gloves");
        return gloves;
    }

    public Material SetupSocks(int kitColour)
    {
        int socks = 0;
        // Groups kit colours into sock materials 0 to 5, loaded as "{n}_socks". For example, kit
        // 13 loads "3_socks", and an unlisted kit such as 30 loads "1_socks".
        switch (kitColour)
        {
            case 0:
            case 7:
            case 16:
            case 18:
                //black
                socks = 0;
                break;
            case 5:
            case 8:
            case 10:
            case 11:
            case 22:
            case 23:
                //blue
                socks = 1;
                break;
            case 4:
            case 6:
            case 21:
                //green
                socks = 2;
                break;
            case 1:
            case 3:
            case 9:
            case 12:
            case 13:
            case 14:
            case 15:
            case 17:
            case 19:
                //red
                socks = 3;
                break;
            case 2:
            case 20:
                //white
                socks = 4;
                break;
            case 1001:
            case 1002:
            case 1003:
                socks = 5;
                break;
            default:
                socks = 1;
                //default to blue socks
                break;
        }

        return Resources.Load<Material>(socks + "_socks");
    }

    private Mesh[] SetupBuild(float weight, float height)
    {
        Mesh[] mesh = new Mesh[2];
        int heightVariation = 0;
        // Height is truncated to int. Heights 1, 2 and 3 give indices 0, 1 and 2, and every other
        // value, including 4 and 5 which have their own prefabs, uses index 0.
        switch ((int)height)
        {
            case 1:
                heightVariation = 0;
                break;

            case 2:
                heightVariation = 1;
                break;

            case 3:
                heightVariation = 2;
                break;
        }

        // 1 - skinny
        // 2 - medium
        // 3 - big

        if (weight == 1)
        {
            //get skinny
            mesh[0] = kitSkinny[heightVariation];
            mesh[1] = skinSkinny[heightVariation];
        }

        else if (weight == 3)
        {
            //get big
            mesh[0] = kitBig[heightVariation];
            mesh[1] = skinBig[heightVariation];
        }

        else
        {
            //else default to medium
            //get medium
            mesh[0] = kitMedium[heightVariation];
            mesh[1] = skinMedium[heightVariation];
        }

        return mesh;
    }

    private Material SetupSkin(int colour, int facialHair)
    {
        int chosenColour = 2;
        int chosenType = 1;

        // Skin codes 1 to 5 map to indices 3, 1, 0, 2 and 4, and unknown codes keep 2.
        switch (colour)
        {
            case 1:
                chosenColour = 3;
                break;

            case 2:
                chosenColour = 1;
                break;

            case 3:
                chosenColour = 0;
                break;

            case 4:
                chosenColour = 2;
                break;

            case 5:
                chosenColour = 4;
                break;
        }

        // Facial hair 1 selects shaved, 2 stubble and 3 beard, and unknown codes keep beard. For
        // example, skin 1 with facial hair 2 returns stubbleMat[3].
        switch (facialHair)
        {
            case 1:
                chosenType = 2;
                break;

            case 2:
                chosenType = 0;
                break;

            case 3:
                chosenType = 1;
                break;
        }

        switch (chosenType)
        {
            //stubble
            case 0:
                return stubbleMat[chosenColour];

            //beard
            case 1:
                return beardMat[chosenColour];

            //shaved
            case 2:
                return shavedMat[chosenColour];

            default:
                return stubbleMat[chosenColour];
        }
    }

    private Material SetupHairColour(int colour, int style)
    {
        int chosenColour = 0;
        int chosenType = 0;

        // Hair colour codes 1 to 4 map to indices 0, 2, 1 and 3, and unknown codes use 0.
        switch (colour)
        {
            case 1:
                chosenColour = 0;
                break;

            case 2:
                chosenColour = 2;
                break;

            case 3:
                chosenColour = 1;
                break;

            case 4:
                chosenColour = 3;
                break;
        }

        // Styles 4 and 7 both use the short-hair material. A style outside 1 to 9 keeps chosenType
        // 0 and so gets the afro material. For example, style 5 with colour 4 returns
        // mohecanHairMat[3].
        switch (style)
        {
            case 1:
                chosenType = 5;
                break;

            case 2:
                chosenType = 1;
                break;

            case 3:
                chosenType = 0;
                break;

            case 4:
                chosenType = 4;
                break;

            case 5:
                chosenType = 2;
                break;

            case 6:
                chosenType = 3;
                break;

            case 7:
                chosenType = 4;
                break;

            case 8:
                chosenType = 6;
                break;

            case 9:
                chosenType = 7;
                break;
        }

        switch (chosenType)
        {
            case 0:
                return afroHairMat[chosenColour];

            case 1:
                return longHairMat[chosenColour];

            case 2:
                return mohecanHairMat[chosenColour];

            case 3:
                return ponytailHairMat[chosenColour];

            case 4:
                return shortHairMat[chosenColour];

            case 5:
                return veryShortHairMat[chosenColour];

            case 6:
                return shortSidesHairMat[chosenColour];

            case 7:
                return shortBackSidesHairMat[chosenColour];
            default:
                return veryShortHairMat[chosenColour];
        }
    }

    private Mesh SetupHairMesh(int style)
    {
        int chosenType = 0;

        // Uses the same style mapping as SetupHairColour except for style 4, which gives -1 and
        // therefore no mesh. A style outside 1 to 9 keeps 0 and gets the afro mesh.
        switch (style)
        {
            case 1:
                chosenType = 5;
                break;

            case 2:
                chosenType = 1;
                break;

            case 3:
                chosenType = 0;
                break;

            case 4:
                chosenType = -1;
                break;

            case 5:
                chosenType = 2;
                break;

            case 6:
                chosenType = 3;
                break;

            case 7:
                chosenType = 4;
                break;

            case 8:
                chosenType = 6;
                break;

            case 9:
                chosenType = 7;
                break;
        }
        switch (chosenType)
        {
            case -1:
                return null;

            case 0:
                return afroHairMesh;

            case 1:
                return longHairMesh;

            case 2:
                return mohecanHairMesh;

            case 3:
                return ponytailHairMesh;

            case 4:
                return shortHairMesh;

            case 5:
                return veryShortHairMesh;

            case 6:
                return shortSidesHairMesh;

            case 7:
                return backAndSidesHairMesh;
            default:
                return veryShortHairMesh;
        }
    }

    private Vector2 GetHairSpritePos(int style)
    {
        Vector2 pos = new Vector2(0, 0);
        // Returns a column and row cell for the style; style 7 and any unlisted style give (0, 0).
        switch (style)
        {
            case 1:
                pos = new Vector2(2f, 0f);
                break;

            case 2:
                //long hair
                pos = new Vector2(1f, 1f);
                break;

            case 3:
                //afro
                pos = new Vector2(0f, 1f);
                break;

            case 4:
                pos = new Vector2(3f, 0f);
                break;

            case 5:
                //mohican
                pos = new Vector2(2f, 1f);
                break;

            case 6:
                pos = new Vector2(3f, 1f);
                break;

            case 7:
                pos = new Vector2(0f, 0f);
                break;

            case 8: //shortsides
                pos = new Vector2(1f, 0f);
                break;
        }

        return pos;
    }

    public Color GetHairColour(int colour)
    {
        // Unknown codes, including 0, return black.
        switch (colour)
        {
            case 1:
                return new Color(1, 1, 1);

            case 2:
                return new Color(0, 1, 1);

            case 3:
                //yellow
                return new Color(1, 1, 0);

            case 4:
                //red
                return new Color(1, 0, 0);

            default:
                return new Color(0, 0, 0);
        }
    }

    public Mesh DoubleMeshBackfaces(Mesh mesh)
    {
        // A null input yields an empty new Mesh rather than null.
        Mesh newMesh = new Mesh();
        if (mesh != null)
        {
            var mVertices0 = mesh.vertices;
            var mUV0 = mesh.uv;
            var mNormals0 = mesh.normals;
            int numVertices = mVertices0.Length;

            // Every vertex is stored twice. The first half keeps the original normals, and the
            // second half has the same positions and UVs with negated normals.
            var mVertices1 = new Vector3[numVertices * 2];
            var mUV1 = new Vector2[numVertices * 2];
            var mNormals1 = new Vector3[numVertices * 2];

            for (int index = 0; index < numVertices; ++index)
            {
                mVertices1[index] = mVertices1[index + numVertices] = mVertices0[index];
                mUV1[index] = mUV1[index + numVertices] = mUV0[index];
                mNormals1[index] = mNormals0[index];
                mNormals1[index + numVertices] = -mNormals0[index];
            }

            var mTriangles0 = mesh.triangles;
            int numTriangles = mTriangles0.Length;
            var mTriangles1 = new int[numTriangles * 2];
            int reverseRowOffset = 0;

            // Back triangles index the second half of the vertices and swap the last two corners,
            // which reverses the winding so they face the other way. For example, with 4 vertices,
            // triangle (0,1,2) adds (4,6,5), and 6 indices become 12.
            for (int i = 0; i < numTriangles; i += 3)
            {
                mTriangles1[i] = mTriangles0[i];
                mTriangles1[i + 1] = mTriangles0[i + 1];
                mTriangles1[i + 2] = mTriangles0[i + 2];
                reverseRowOffset = i + numTriangles;
                mTriangles1[reverseRowOffset + 0] = mTriangles0[i] + numVertices;
                mTriangles1[reverseRowOffset + 2] = mTriangles0[i + 1] + numVertices;
                mTriangles1[reverseRowOffset + 1] = mTriangles0[i + 2] + numVertices;
            }

            // Vertices are assigned before triangles so every index already refers to an existing
            // vertex.
            newMesh.vertices = mVertices1;
            newMesh.uv = mUV1;
            newMesh.normals = mNormals1;
            newMesh.triangles = mTriangles1;
            var mWeights0 = mesh.boneWeights;
            // Bone weights are doubled only when there is one per vertex; otherwise the new mesh
            // gets none. Bindposes are taken from the source mesh.
            if (mWeights0.Length == numVertices)
            {
                var mWeights1 = new BoneWeight[numVertices * 2];
                System.Array.Copy(mWeights0, 0, mWeights1, 0, numVertices);
                System.Array.Copy(mWeights0, 0, mWeights1, numVertices, numVertices);
                newMesh.boneWeights = mWeights1;
            }
            newMesh.bindposes = mesh.bindposes;
        }

        return newMesh;
    }
}
