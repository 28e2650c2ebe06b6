using UnityEngine;

/// <summary>
/// Builds a flat regular polygon as a triangle fan around a centre vertex and puts it on a new
/// GameObject.
/// </summary>
public class RegularPolygonCreator
{
    //Some Dev Notes: //The mesh is the THING, the filter contains the mesh (which is why it needs to reference it) etc.
    //Member Variables

    //Vertices
    public Vector3[] vertices;

    //Indices of Vertices
    public int[] triangles;

    //Directions of the normals
    public Vector3[] normals;

    //The Common parent
    public GameObject gameObject;

    //Private

    //Name of The Object in the scene
    private string _name;
    //Amount of Vertices (or points)
    private int _numSides;
    //Its size (on the x and y scale)
    private float _size;

    private Material _material;
    private Color _colour;

    //Constructors
    public RegularPolygonCreator(string name, int numSides, float size, Material material, Color colour)
    {
        //The test
        if (numSides < 3)
        {
            // On fewer than three sides nothing is built and gameObject stays null, so callers
            // that use it will fail.
            Debug.LogError("FAILED TO CREATE REGULAR POLYGON! NEEDS numSides TO BE 3 OR GREATER!");
            return;
        }

        //Assign the values
        _name = name;
        _numSides = numSides;
        _size = size;
        _material = material;
        _colour = colour;

        //Create the specific Mesh Data
        vertices = new Vector3[numSides + 1];

        // One triangle per side: centre, a rim vertex and the next rim vertex.
        triangles = new int[numSides*3]; // Sides multiplied by the amount of vertices in a triangle

        normals = new Vector3[numSides+1];

        //Create Gameobject
        gameObject = new GameObject(_name);

        //Form the Polygon
        createVertices();
        createTriangles();
        createNormals();
        createGameObject();
    }

    // Methods
    void createVertices()
    {
        //Split the circle into equidistant points
        float periSplitValue = 360f / _numSides;
        // Turns by half a sector so an edge, not a vertex, is at the top; with 6 sides this is -30
        // degrees.
        float perpRotationAdjustment = 180f / -_numSides;

        //The center point
        vertices[0] = Vector3.zero;

        for (int i = 0; i < _numSides; i++)
        {
            //We are leaving the Z (depth) alone, as it will be changed outside this class
            vertices[i + 1] = new Vector3(Mathf.Sin((i * periSplitValue + perpRotationAdjustment) * (float)System.Math.PI / 180) * _size, Mathf.Cos((i * periSplitValue + perpRotationAdjustment) * (float)System.Math.PI / 180) * _size, 0);
        }
    }

    void createTriangles()
    {
        for (int i = 0; i < _numSides; i++)
        {
            //Break it up into sections - Set values in the Indices array
            triangles[i * 3] = 0; //The middle point
            triangles[i * 3 + 1] = i + 1;

            //Can't go index out of bounds
            if (i < (_numSides - 1))
            {
                // Rim vertices are 1..numSides, so the last triangle wraps back to vertex 1 to
                // close the fan.
                triangles[i * 3 + 2] = i + 2;
            }
            else
            {
                triangles[i * 3 + 2] = 1;
            }
        }
    }

    void createNormals()
    {
        //All faces should be the same normal, as they are drawn to flat facing the camera
        normals[0] = -Vector3.forward;

        for (int i = 0; i < _numSides; i++)
        {
            // Every normal points along negative z, toward a camera looking along positive z.
            normals[i + 1] = -Vector3.forward;
        }
    }

    void createGameObject()
    {
        //Add the mesh filter and renderer
        MeshFilter filter = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
        MeshRenderer renderer = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
        Mesh mesh = new Mesh();
        filter.mesh = mesh;

        renderer.material = _material;
        // Reading renderer.material gives this object its own copy, so setting the colour leaves
        // the shared material as it is.
        renderer.material.color = _colour;

        // Vertices are assigned before triangles, since Unity checks triangle indices against the
        // vertex count.
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.normals = normals;
    }
}
