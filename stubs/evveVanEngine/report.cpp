// Stand-in of the native evveVan Engine: search reports, by words or blank-line separated paragraphs. Other options are ignored.
#include "engine.h"

struct dts_pi_SearchReportJob {
    int TimeoutSeconds, Flags; const char16_t *ContextHeader, *ContextFooter, *ContextSeparator, *FileHeader, *FileFooter;
    int MaxContextBlocks, MaxWordsToRead, ParagraphsOfContext, WordsOfContext, WordsOfContextExact; void* pJob;
};
struct dts_pi_OutputInfo;
struct dts_pi_FileConverter_Return;
bool docText(const Item& it, Index& ix, std::string& text, dts_pi_Error_Return* err);
std::string markHits(const std::string& text, const std::vector<Word>& ws, int lo, int hi, std::vector<int> hits, const dts_pi_OutputInfo* o);
void deliver(const std::string& body, const dts_pi_OutputInfo* o, dts_pi_FileConverter_Return* ret, dts_pi_Error_Return* err);

struct ReportJob { std::vector<Item> items; std::vector<bool> selected; };

static ReportJob* jobOf(dts_pi_SearchReportJob* j)
{
    if (!j->pJob) j->pJob = new ReportJob();
    return (ReportJob*)j->pJob;
}

API void dts_pi_SearchReportJob_ClearSelections(dts_pi_SearchReportJob* j) { jobOf(j)->selected.assign(jobOf(j)->items.size(), false); }

API void dts_pi_SearchReportJob_SetResults(dts_pi_SearchReportJob* j, dts_pi_SearchResults* r)
{
    jobOf(j)->items = r->resultsHandle ? resultsOf(r)->items : std::vector<Item>();
    dts_pi_SearchReportJob_ClearSelections(j);
}

API void dts_pi_SearchReportJob_SelectRange(dts_pi_SearchReportJob* j, int first, int last)
{
    for (int i = std::max(first, 0); i <= last && i < (int)jobOf(j)->selected.size(); i++) jobOf(j)->selected[i] = true;
}

API void dts_pi_SearchReportJob_SelectAll(dts_pi_SearchReportJob* j) { dts_pi_SearchReportJob_SelectRange(j, 0, 1 << 30); }

API void dts_pi_DisposeSearchReportJob(dts_pi_SearchReportJob* j)
{
    delete (ReportJob*)j->pJob;
    j->pJob = nullptr;
}

API void dts_pi_ExecuteSearchReportJob(dts_pi_SearchReportJob* j, dts_pi_OutputInfo* o, dts_pi_FileConverter_Return* ret, dts_pi_Error_Return* err)
{
    ReportJob* rj = jobOf(j);
    bool byPara = j->Flags & 1; // dtsReportByParagraph
    int n = std::max(byPara ? j->ParagraphsOfContext : j->WordsOfContext, 0);
    std::string out, text;
    Index ix;
    for (size_t i = 0; i < rj->items.size(); i++) {
        const Item& it = rj->items[i];
        if (!rj->selected[i] || !docText(it, ix, text, err)) continue;
        std::vector<Word> ws = words(text);
        std::vector<int> para(ws.size()); // each word's paragraph
        for (size_t w = 1; w < ws.size(); w++) {
            std::string gap;
            for (size_t c = ws[w - 1].end; c < ws[w].start; c++) if (text[c] == '\n' || !isspace((unsigned char)text[c])) gap += text[c];
            para[w] = para[w - 1] + (gap.find("\n\n") != std::string::npos);
        }
        std::vector<std::pair<int, int>> blocks; // word ranges, overlapping ones merged
        for (int h : it.hits) {
            if (h < 0 || h >= (int)ws.size()) continue;
            int lo = std::max(h - n, 0), hi = std::min(h + n, (int)ws.size() - 1);
            if (byPara) {
                for (lo = h; lo > 0 && para[lo - 1] >= para[h] - n;) lo--;
                for (hi = h; hi + 1 < (int)ws.size() && para[hi + 1] <= para[h] + n;) hi++;
            }
            if (!blocks.empty() && lo <= blocks.back().second + !byPara) blocks.back().second = std::max(hi, blocks.back().second);
            else blocks.push_back({lo, hi});
        }
        if (j->MaxContextBlocks > 0 && (int)blocks.size() > j->MaxContextBlocks) blocks.resize(j->MaxContextBlocks);
        std::string head = utf8(j->FileHeader);
        size_t at = head.find("%filename%");
        out += at == std::string::npos ? head : head.replace(at, 10, it.filename);
        for (size_t b = 0; b < blocks.size(); b++)
            out += (b ? utf8(j->ContextSeparator) : "") + utf8(j->ContextHeader) +
                   markHits(text, ws, blocks[b].first, blocks[b].second, it.hits, o) + utf8(j->ContextFooter);
        out += utf8(j->FileFooter);
    }
    deliver(out, o, ret, err);
}
