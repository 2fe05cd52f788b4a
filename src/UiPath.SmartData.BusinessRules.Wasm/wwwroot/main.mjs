// The JavaScript host's part: loads the validator in Node.js, sets the taxonomy, validates an
// extraction result and prints the rule-set results.
// Usage: node main.mjs <taxonomy.json> <extraction-result.json>
import { readFileSync } from 'node:fs';
import { dotnet } from './_framework/dotnet.js';

const [taxonomyFile, extractionResultFile] = process.argv.slice(2);
if (!taxonomyFile || !extractionResultFile) {
    console.error('Usage: node main.mjs <taxonomy.json> <extraction-result.json>');
    process.exit(2);
}

const { getAssemblyExports, getConfig } = await dotnet.create();
const { BusinessRulesValidator } = await getAssemblyExports(getConfig().mainAssemblyName);
BusinessRulesValidator.SetTaxonomy(readFileSync(taxonomyFile, 'utf8'));
console.log(BusinessRulesValidator.ValidateBusinessRules(readFileSync(extractionResultFile, 'utf8')));
