/*
 * Appends one quad to the builder's lists: four identical vertices at the matrix translation
 * lifted by the scaled height, four entries copied from fixed tables, yaw-based and size-based UV
 * pairs, and six indices shifted by the running base. Once the list receiving positions passes
 * MPHJBMJLEDD, ProcessMesh runs.
 */
using UnityEngine;

public partial class MeshBuilder
{
    public void AddQuad(Matrix4x4 matrix, Vector3 origin, float heightFactor)
    {
        SegmentCount++;
        Vector3 vector = MatrixHelper.ExtractScaleFromMatrix(matrix) / 2f;
        // Half scale is doubled back, so the lift is heightFactor times the full Y scale: scale.y
        // 4 with heightFactor 0.5 lifts by 2.
        Vector3 item = MatrixHelper.ExtractTranslationFromMatrix(matrix) + new Vector3(0f, heightFactor * vector.y * 2f, 0f);
        Quaternion quaternion = MatrixHelper.ExtractRotationFromMatrix(matrix);
        BKIPBFONIEO.Add(item);
        BKIPBFONIEO.Add(item);
        BKIPBFONIEO.Add(item);
        BKIPBFONIEO.Add(item);
        OEANBMEOHBJ.Add(ALFGJPPCDHE[0]);
        OEANBMEOHBJ.Add(ALFGJPPCDHE[1]);
        OEANBMEOHBJ.Add(ALFGJPPCDHE[2]);
        OEANBMEOHBJ.Add(ALFGJPPCDHE[3]);
        JMJPOBDJEAI.Add(IMOOBJDPDON[0]);
        JMJPOBDJEAI.Add(IMOOBJDPDON[1]);
        JMJPOBDJEAI.Add(IMOOBJDPDON[2]);
        JMJPOBDJEAI.Add(IMOOBJDPDON[3]);
        // eulerAngles.y lies in [0,360), so U falls in (0,1]; a yaw of 90 gives 0.75.
        Vector2 item2 = new Vector2((360f - quaternion.eulerAngles.y) / 360f, 1f);
        MDCDGPCLFOK.Add(item2);
        MDCDGPCLFOK.Add(item2);
        MDCDGPCLFOK.Add(item2);
        MDCDGPCLFOK.Add(item2);
        Vector2 item3 = default(Vector2);
        item3.x = UvScale * vector.x * 2f;
        item3.y = -(heightFactor * vector.y * 2f);
        EKPEONFBHHB.Add(item3);
        EKPEONFBHHB.Add(item3);
        EKPEONFBHHB.Add(item3);
        EKPEONFBHHB.Add(item3);
        DFACKNNEKLJ.Add(FBCGLABBKNJ[0] + OHBDEAEFOFP);
        DFACKNNEKLJ.Add(FBCGLABBKNJ[1] + OHBDEAEFOFP);
        DFACKNNEKLJ.Add(FBCGLABBKNJ[2] + OHBDEAEFOFP);
        DFACKNNEKLJ.Add(FBCGLABBKNJ[3] + OHBDEAEFOFP);
        DFACKNNEKLJ.Add(FBCGLABBKNJ[4] + OHBDEAEFOFP);
        DFACKNNEKLJ.Add(FBCGLABBKNJ[5] + OHBDEAEFOFP);
        // Each quad adds four vertices, so the index base advances by four.
        OHBDEAEFOFP += 4;
        if (BKIPBFONIEO.Count > MPHJBMJLEDD)
        {
            ProcessMesh(origin, true);
        }
    }
}
