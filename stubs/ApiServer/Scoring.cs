// Stand-in for the app's back end: the exam scores, computed by these rules (ids from the app's
// MockComboData):
// Per nodule:
//   composition  0 purely cystic (NoduleTransonicId 152) or spongiform (153);
//                1 mixed cystic/solid (154) or partial cystic "present" (24); 2 otherwise (solid)
//   echogenicity from NoduleSolidOmogenId and NoduleSolidNeomogenId, the higher of the two:
//                1 iso/hyper (16, 18, 20, 22), 2 hypo (17, 21), 3 very hypo (163, 164), 0 none
//   shape        3 if taller than wide (NoduleFormId 30), else 0
//   margin       2 if irregular (PeripheralContourId 26), else 0
//   foci         3 microcalcifications (NoduleMicrocalicificationsId 31), 1 macro (33), else 0
// AcrTirads: sum of the points: 0-1 "TR1", 2 "TR2", 3 "TR3", 4-6 "TR4", 7+ "TR5"; the worst nodule.
// EuTirads:  "EU-TIRADS 2" pure cyst or spongiform; else "EU-TIRADS 5" if irregular margin,
//            microcalcifications, taller than wide or very hypo; else "EU-TIRADS 4" if hypo;
//            else "EU-TIRADS 3"; the worst nodule.
// Tirads (Kwak): count of solid, hypo or very hypo, irregular margin, microcalcifications, taller
//            than wide: 0 "3", 1 "4a", 2 "4b", 3-4 "4c", 5 "5"; the worst nodule.
// No nodules: AcrTirads, EuTirads and Tirads stay null.
// DiffuseDisease: "Present" when either lobe's structure is inhomogeneous (EcoStructureId 5) or
//            micronodular (8), or its Doppler colour is increased (DopplerColorId 10); else "Absent".
// Iacob: no rule is given anywhere in the app's code, so the stand-in leaves it null.
using garbeRex.Thyroid.Models;
using garbeRex.Thyroid.Repository.Models;

static class Scoring
{
    public static EchographyResult Score(Echography e)
    {
        var nodules = e.Nodules ?? new List<EchographyNodule>();
        bool diffuse = new[] { e.RightLobeEcoStructureId, e.LeftLobeEcoStructureId }.Any(id => id is 5 or 8)
                       || e.RightLobeDopplerColorId == 10 || e.LeftLobeDopplerColorId == 10;
        var result = new EchographyResult { DiffuseDisease = diffuse ? "Present" : "Absent", Iacob = null };
        if (nodules.Count == 0) return result;

        int acr = nodules.Max(n => Composition(n) + Echogenicity(n) + (Tall(n) ? 3 : 0) + (Irregular(n) ? 2 : 0)
                                   + (Micro(n) ? 3 : n.NoduleMicrocalicificationsId == 33 ? 1 : 0));
        result.AcrTirads = acr <= 1 ? "TR1" : acr == 2 ? "TR2" : acr == 3 ? "TR3" : acr <= 6 ? "TR4" : "TR5";

        result.EuTirads = "EU-TIRADS " + nodules.Max(n =>
            Composition(n) == 0 ? 2 : Irregular(n) || Micro(n) || Tall(n) || Echogenicity(n) == 3 ? 5 : Echogenicity(n) == 2 ? 4 : 3);

        int kwak = nodules.Max(n => new[] { Composition(n) == 2, Echogenicity(n) >= 2, Irregular(n), Micro(n), Tall(n) }.Count(b => b));
        result.Tirads = kwak switch { 0 => "3", 1 => "4a", 2 => "4b", 3 or 4 => "4c", _ => "5" };
        return result;
    }

    static int Composition(EchographyNodule n) => n.NoduleTransonicId switch { 152 or 153 => 0, 154 or 24 => 1, _ => 2 };

    static int Echogenicity(EchographyNodule n) => Math.Max(Echo(n.NoduleSolidOmogenId), Echo(n.NoduleSolidNeomogenId));

    static int Echo(int id) => id switch { 16 or 18 or 20 or 22 => 1, 17 or 21 => 2, 163 or 164 => 3, _ => 0 };

    static bool Tall(EchographyNodule n) => n.NoduleFormId == 30;

    static bool Irregular(EchographyNodule n) => n.PeripheralContourId == 26;

    static bool Micro(EchographyNodule n) => n.NoduleMicrocalicificationsId == 31;
}
