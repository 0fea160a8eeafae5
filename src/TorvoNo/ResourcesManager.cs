/*
 * Loads a material by type through Resources.Load; the out value is null and the result false when
 * nothing loads at that path.
 */
using UnityEngine;


namespace TorvoNo
{
    public class ResourcesManager
    {

        /// <summary>
        /// 加载材质
        /// </summary>
        /// <param name="type">材质类型</param>
        /// <param name="material">材质实例</param>
        /// <returns>是否加载成功</returns>
        public static bool LoadMaterials(Resdef.Materials.Type type, out Material material)
        {
            material = Resources.Load<Material>(Resdef.Materials.Paths[(int)type]);
            return material != null;
        }

    }
}
