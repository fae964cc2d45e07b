/*
 * Plain data holder for a model's id, name, url and active flag.
 */
using UnityEngine;
using UnityEngine.UI;

class Model
{
    public long id { get; set; }
    public string name { get; set; }
    public string url { get; set; }
    public bool active { get; set; }
}
